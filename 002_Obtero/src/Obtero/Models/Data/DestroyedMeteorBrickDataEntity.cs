namespace Obtero.Models.Data
{
    /// <summary>
    /// fever and friend are ints used as flags, and mk is long. The reward fields are nullable, and
    /// their comments tie each one to a single Id, so check for null before reading them.
    /// </summary>
    public interface DestroyedMeteorBrickDataEntity
    {
        /// <summary>
        /// マスターキー
        /// </summary>
        long mk { get; set; }

        /// <summary>
        /// フィーバータイムでかつ、チャレンジに成功？
        /// </summary>
        int fever { get; set; }

        /// <summary>
        /// チーム応援の取得回数
        /// </summary>
        float? cheer { get; set; }

        /// <summary>
        /// フレンドの有無
        /// </summary>
        int friend { get; set; }

        /// <summary>
        /// チーム応援度（Id == KW012)
        /// </summary>
        int? point { get; set; }

        /// <summary>
        /// チーム応援度（Id == KW301)
        /// </summary>
        int? coin { get; set; }

        /// <summary>
        /// チーム応援度（Id == KW302)
        /// </summary>
        int? ball { get; set; }

        /// <summary>
        /// アイテムId(Id == KW013)
        /// </summary>
        int? itemId { get; set; }

        /// <summary>
        /// ブロック破壊によるプレイヤーへ付与される能力
        /// </summary>
        int? ability { get; set; }

        /// <summary>
        /// ブロック破壊によるプレイヤーへ付与される能力タイプ（power, meet, run...)
        /// </summary>
        int? abilityType { get; set; }
    }
}
