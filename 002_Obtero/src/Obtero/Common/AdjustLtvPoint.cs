namespace Obtero.Common
{
    /// <summary>
    /// Adjust の LTVポイントキー（イベント名）
    /// </summary>
    public static class AdjustLtvPoint
    {
        /// <summary>
        /// These values are key names. Changing a string changes the key that anything looking it
        /// up must use.
        /// </summary>
        public const string tutorial = "ADJUST_EVENT_TOKEN_TUTORIAL";   //チュートリアル
        public const string payment = "ADJUST_EVENT_TOKEN_PAYMENT";    //購入
        public const string gameYell = "ADJUST_EVENT_TOKEN_GAME_YELL";       //対戦
        public const string croproAndroid = "ADJUST_EVENT_TOKEN_CROPRO_ANDROID";     // コラボルーレット goog
        public const string croproIOS = "ADJUST_EVENT_TOKEN_CROPRO_IOS";         // コラボルーレット ios
    }
}
