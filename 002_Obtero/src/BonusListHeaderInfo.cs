using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// ボーナス一覧のヘッダー情報表示
/// </summary>
public class BonusListHeaderInfo : BaseScript
{
    #region インスペクター変数

    /// <summary>
    /// タイトルのラベル
    /// </summary>
    [SerializeField]
    private UILabel _titleLabel = null;

    /// <summary>
    /// 数値表示
    /// </summary>
    [SerializeField]
    private NumberImage _numberImage = null;

    /// <summary>
    /// 単位のラベル
    /// </summary>
    [SerializeField]
    private UILabel _unitLabel = null;

    #endregion

    #region パブリック関数

    /// <summary>
    /// 表示内容を設定する
    /// </summary>
    /// <param name="titleLabel">タイトル</param>
    /// <param name="number">数値(nullの場合は"-"を表示)</param>
    /// <param name="unitLabel">単位</param>
    public void Setup(string titleLabel, long? number, string unitLabel)
    {
        _titleLabel.text = titleLabel;
        // A null number leaves the NumberImage unchanged and puts "-" in the unit label instead.
        if (number.HasValue)
        {
            _numberImage.SetNumber(number.Value);
            _unitLabel.text = unitLabel;
        }
        else
        {
            _unitLabel.text = "-";
        }
    }

    #endregion
}
