/// <summary>
/// <see cref="SoundDataBase_VOICE"/>に登録されているボイスID.
/// </summary>
public enum VoiceId
{
    /// <summary>
    /// Values must match the SoundDataBase_VOICE entries. Only 3, 5, 6 and 8 are defined.
    /// </summary>
    GameCheerGood = 3, // 声援 良い
    GameCheerGreat = 5, //声援 すごい
    GameCheerBad = 6, // 声援 あれあれー
    Yale = 8 // イェール
}
