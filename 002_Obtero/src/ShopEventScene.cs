/*
 * Opens the event variant of the other-goods shop. It fills the parameters, header and starting
 * list tab from the event scene parameters, then runs the base initialisation; the Android back
 * key returns to the previous scene.
 */
using System;
using Beltelio;

public class ShopEventScene : ShopOtherScene
{
    public ShopEventScene() : base()
    {
    }

    public static void Open()
    {
        Singleton<SceneManager>.Instance.ChangeScene<ShopEventScene>(null, true);
    }

    public override void InitAsync(Action onComplete)
    {
        this._param = GetBuyEventSceneParam();
        this._header = this._param.header;
        this._listType = this._param.listTypeList[this._param.defaultTab];

        base.InitAsync(onComplete);
    }

    private void OnTapBack()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    public override void OnAndroidBackButton()
    {
        this.OnTapBack();
    }
}
