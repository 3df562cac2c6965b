/// <summary>
/// エフェクト共通の基底クラス
/// </summary>
public class EffectBase : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Does nothing here; subclasses such as SpriteSmokeEffect override Play and Stop.
    /// </summary>
    public virtual void Play(){}

    public virtual void Stop(){}
}
