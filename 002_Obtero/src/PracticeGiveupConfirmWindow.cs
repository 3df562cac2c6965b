/*
 * Confirmation window for giving up a practice run. A static Open stores the callbacks and flag in
 * a SceneParam and adds the window as a scene. After the atlas loads, the message is picked from
 * the current practice state, either the event or the normal text. The OK button either just
 * closes, when not in practice, or first asks the practice service to end the game and closes only
 * when that call succeeds. Whichever button was recorded last decides, in OnClose, whether the
 * give-up or the cancel callback runs.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class PracticeGiveupConfirmWindow : WindowSceneRoot
{
    [SerializeField]
    private UILabel _messageText;

    private SceneParam _sceneParam;
    private ButtonIndex _selectedButton;

    public static void Open(Action onGiveup, Action onCancel, bool inPractice)
    {
        Singleton<ShieldManager>.Instance.PersistWindowShield();   // 戻る等を押してもロビーに戻らないようにするため

        SceneParam param = new SceneParam();
        param.onGiveup = onGiveup;
        param.onCancel = onCancel;
        param.inPractice = inPractice;
        Singleton<SceneManager>.Instance.AddScene<PracticeGiveupConfirmWindow>(null, param);
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the OK and cancel buttons
        WireTaps("OnOkButtonClick", "OnCancelButtonClick");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _sceneParam = (SceneParam)sceneParam;
    }

    public override void InitAsync(Action onComplete)
    {        
		// Both outcomes end in base.InitAsync, so onComplete is always reached; on a failed load
		// the error is reported and the message label is never set.
		LoadAssetBundleAtlas((success) => 
        {
			if (success)
			{
				InitAfterLoadAtlas(onComplete);
			}
			else
			{
				SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
				base.InitAsync(onComplete);
			}
		});
    }

    private void InitAfterLoadAtlas(Action onComplete)
    {
        PracticeState state = PracticeServiceGenerated.New().GetState();

        if (state.area != null && state.area.isEvent)
        {
            EventLargeData eventData = state.area.eventData;
            if (eventData != null)
            {
                _messageText.text = Localization.instance.Get("practice_giveup_message_event");
            }
            
        }
        else
        {
            _messageText.text = Localization.instance.Get("practice_giveup_message_normal");
        }

        base.InitAsync(onComplete);
    }

    private void OnOkButtonClick()
    {
        // The selection is recorded before either path, so OnClose runs onGiveup even when the
        // window closes without calling Gameover.
        _selectedButton = ButtonIndex.Giveup;
        // イベント告知で始めたプラクティスの場合は練習をやめるをクリック時に何も処理を行わない
        if (_sceneParam != null && _sceneParam.inPractice == false)
        {
            Close();
            return;
        }
        
        DoGameOver(() =>
        {
            Close();
        });
    }

    private void OnCancelButtonClick()
    {
        _selectedButton = ButtonIndex.Cancel;
        Close();
    }

    private void DoGameOver(PracticeServiceGenerated.OnSuccessGameover onSuccessGameOver)
    {
        string practiceToken = PracticeServiceGenerated.New().GetState().practiceToken;
        // On failure only the error is shown: the window stays open, and neither Close nor
        // onGiveup runs, so the user can still retry or cancel.
        PracticeServiceGenerated.New().Gameover(practiceToken, true, () =>
        {
            onSuccessGameOver();
        }, (metadata) =>
        {
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    protected override void OnClose()
    {
        // _selectedButton starts as Cancel, the enum's zero value, so a close that no button set
        // runs onCancel.
        switch (_selectedButton)
        {
            case ButtonIndex.Giveup:
                if (_sceneParam != null && _sceneParam.onGiveup != null)
                {
                    _sceneParam.onGiveup();
                }
                break;
            case ButtonIndex.Cancel:
                if (_sceneParam != null && _sceneParam.onCancel != null)
                {
                    _sceneParam.onCancel();
                }
                break;
        }

        base.OnClose();
    }

    public override void Format()
    {
        _sceneParam = null;
        base.Format();
    }

    public override bool TryClose()
    {
        // A back or close request counts as Cancel and is always accepted.
        OnCancelButtonClick();
        return true;
    }

    public class SceneParam
    {
        public Action onGiveup;
        public Action onCancel;
        public bool inPractice;
    }

    private enum ButtonIndex
    {
        Cancel,
        Giveup,
    }

}
