using System;

namespace Obtero
{
    /// <summary>
    /// Every implementer must supply all of these keys, including those grouped under Game,
    /// OwnedPlayer and HomePage. GetSortUniqueId must be unique per item because views are reused
    /// by that id, and duplicates defeat that. The keys are int except the unique id (long), the
    /// name (string) and the date (DateTime).
    /// </summary>
    public interface SortItemDataEntity
    {
        /// <summary>
        /// [選手ソート共通]固有Id（アイテムのviewが過ちなくリユースするために設定）
        /// </summary>
        long GetSortUniqueId();

        /// <summary>
        /// [選手ソート共通]固有名
        /// </summary>
        string GetSortName();

        /// <summary>
        /// [選手ソート共通]価格
        /// </summary>
        int GetSortPrice();

        /// <summary>
        /// [選手ソート共通]給料
        /// </summary>
        int GetSortAmount();

        /// <summary>
        /// [選手ソート共通]パワー
        /// </summary>
        int GetSortPower();

        /// <summary>
        /// [選手ソート共通]ミート
        /// </summary>
        int GetSortMeet();

        /// <summary>
        /// [選手ソート共通]走力
        /// </summary>
        int GetSortRun();

        /// <summary>
        /// [選手ソート共通]守備
        /// </summary>
        int GetSortFielding();

        /// <summary>
        /// [選手ソート共通]球速
        /// </summary>
        int GetSortVelocity();

        /// <summary>
        /// [選手ソート共通]コントロール
        /// </summary>
        int GetSortControl();

        /// <summary>
        /// [選手ソート共通]変化球
        /// </summary>
        int GetSortBreakingBall();

        ///
        /// Game
        ///

        /// <summary>
        /// [選手ソート共通]グレード
        /// </summary>
        int GetSortGrade();

        /// <summary>
        /// [選手ソート共通]経験値
        /// </summary>
        int GetSortExperiencePoint();

        /// <summary>
        /// [選手ソート共通]ノーマルスキル
        /// </summary>
        int GetSortSkillNormal();

        /// <summary>
        /// [選手ソート共通]アクティブスキル
        /// </summary>
        int GetSortSkillActive();

        ///
        /// OwnedPlayer
        ///

        /// <summary>
        /// [選手ソート共通]獲得日時
        /// </summary>
        DateTime GetSortDate();

        /// <summary>
        /// [選手ソート共通]スキルLv
        /// </summary>
        int GetSortSkillLevel();

        /// <summary>
        /// [選手ソート共通]性格度
        /// </summary>
        int GetSortPersonality();

        ///
        /// HomePage
        ///

        /// <summary>
        /// [選手ソート共通]調子
        /// </summary>
        int GetSortWeather();
    }
}
