/*
 * Menu window that offers giving up or going back to practice. Open stores the two callbacks in
 * static fields before adding the scene, because AddScene gets no parameter here. Each button
 * records its choice and closes, OnClose runs the matching callback, and OnDestroy clears the
 * statics.
 */
using System;
using Beltelio;
using Obtero.Models.Data;

public class PracticeMenuWindow : WindowSceneRoot
{
    private ButtonIndex selectedButton;

    private static Action _onGiveup;
    private static Action _onBackPracitice;

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the give-up and back buttons
        WireTaps("OnGiveUpButtonClick", "OnBackButtonClick");
    }

    public override void InitAsync(Action onComplete)
    {
        // A failed atlas load is reported, but init still completes, so the menu opens either way.
        LoadAssetBundleAtlas((success) =>
        {
            if (success)
            {
				base.InitAsync(onComplete);
            }
            else
            {
                SystemMessageManager.Instance.HandleError(Metadata.CreateError(Obtero.Models.Data.ErrorData.ErrorId.ClientCantLoadAssetBundle));
				base.InitAsync(onComplete);
            }
        });
    }

    public static void Open(Action onGiveup, Action onBackPracitice)
    {
        _onGiveup = onGiveup;
        _onBackPracitice = onBackPracitice;
        Singleton<SceneManager>.Instance.AddScene<PracticeMenuWindow>(null, null);
    }

    private void OnGiveUpButtonClick()
    {
        selectedButton = ButtonIndex.GiveUp;
        Close();
    }

    private void OnBackButtonClick()
    {
        selectedButton = ButtonIndex.Back;
        Close();
    }

    protected override void OnClose()
    {
        switch(selectedButton)
        {
            case ButtonIndex.GiveUp:
                DoAction(_onGiveup);
                break;
            // Back is the enum's zero value, so any close that did not come from the give-up
            // button, TryClose included, runs the back callback.
            default:
                DoAction(_onBackPracitice);
                break;
        }

        base.OnClose();
    }

    private void DoAction(Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public override void OnDestroy()
    {
        _onGiveup = null;
        _onBackPracitice = null;

        base.OnDestroy();
    }

    public override bool TryClose()
    {
        // Back requests act like the back button and are always accepted.
        OnBackButtonClick();
        return true;
    }

    private enum ButtonIndex
    {
        Back,
        GiveUp,
    }
}
