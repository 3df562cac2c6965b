/*
 * Shows a pause window with give-up and back buttons. Open stores their callbacks in static fields
 * before adding the scene. A button press records its choice and closes, and OnClose then runs the
 * matching callback. OnDestroy nulls both callbacks, so a later Open starts clean.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

/**
 * ダンジョン選択画面の一時停止ウィンドウ
 */
public class DungeonPauseWindow : WindowSceneRoot
{
    private enum ButtonIndex {
        Back,
        GiveUp,
    }

    /// <summary>
    /// Defaults to Back, the first enum value, so a close with no recorded choice runs the back
    /// action.
    /// </summary>
    private ButtonIndex selectedButton;

    private static Action _onGiveup;
    private static Action _onBackPracitice;

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the give-up and return-to-the-game buttons
        WireTaps("OnGiveUpButtonClick", "OnBackButtonClick");
    }

    public override void InitAsync(Action onComplete)
    {
        // Initialization continues even when the atlas fails to load, after reporting a
        // ClientCantLoadAssetBundle error.
        this.LoadAssetBundleAtlas((success) => {
            if (success == true) {
                base.InitAsync(onComplete);
            } else {
                Singleton<SystemMessageManager>.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
                base.InitAsync(onComplete);
            }
        });
    }

    /// <summary>
    /// 開く
    /// </summary>
    public static void Open(Action onGiveup, Action onBackPracitice)
    {
        _onGiveup = onGiveup;
        _onBackPracitice = onBackPracitice;
        Singleton<SceneManager>.Instance.AddScene<DungeonPauseWindow>();
    }

    /// <summary>
    /// 「地下鉱山を途中抜け(クエスト)」ボタンが押された
    /// </summary>
    private void OnGiveUpButtonClick()
    {
        this.selectedButton = ButtonIndex.GiveUp;
        base.Close();
    }

    /// <summary>
    /// 「修行にもどる」ボタンが押された
    /// </summary>
    private void OnBackButtonClick()
    {
        this.selectedButton = ButtonIndex.Back;
        base.Close();
    }

    protected override void OnClose()
    {
        // The chosen callback runs before base.OnClose.
        switch (this.selectedButton) {
        case ButtonIndex.GiveUp:
            this.DoAction(_onGiveup);
            break;
        default:
            this.DoAction(_onBackPracitice);
            break;
        }

        base.OnClose();
    }

    void DoAction(Action action)
    {
        if (action != null) {
            action();
        }
    }

    public override void OnDestroy()
    {
        _onGiveup = null;
        _onBackPracitice = null;
        base.OnDestroy();
    }

    /// <summary>
    /// OnTapCloseButton を呼び出してからのみ、閉じられることが保証されます。
    /// 閉じられない場合は true を返してください。
    /// <returns>閉じられない場合は true</returns>
    /// </summary>
    public override bool TryClose()
    {
        // Any close request through TryClose counts as pressing the back button, so the player
        // resumes rather than giving up.
        this.OnBackButtonClick();
        return true;
    }
}
