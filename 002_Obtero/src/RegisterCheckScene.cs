/*
 * Runs the user-name confirmation step of registration. It shows the name from the first-tutorial
 * state and enables only the back button of the parent RegisterScene. It shows a prompt once the
 * slide completes, and fills the invite code field before hiding it. SignUp, Login and the restore
 * handlers follow the same sign-up, login, token-save and MyPageScene chain as the avatar
 * confirmation step, and log role creation with event tag "1".
 */
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class RegisterCheckScene : SceneRoot
{
    [SerializeField] private UILabel _userName;
    [SerializeField] private UIInput _inviteCode;

    private RegisterScene registerScene;

    public RegisterCheckScene() { }
    
    public override void StartScene() {
        base.StartScene();

        FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();

        _userName.text = state.userName;

        registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();
        // OK is hidden and given a null handler, while back returns to the user name step.
        registerScene.SetActiveButtons(false, true);

        registerScene.SetButtonEvents(null, OnBackButtonClick);

        SlideObject.onCompleteOnce += OnSlideComplete;

        // 招待コード
        _inviteCode.characterLimit = 8 + MyUserData.Instance.currentWorld.worldCode.Length;
        // An invite code saved earlier in the tutorial state is put back into the field.
        if (!string.IsNullOrEmpty(state.inviteCode))
        {
            _inviteCode.value = state.inviteCode;
        }

        var data = MasterDataManager.GetInvitationCampaign();
        _inviteCode.gameObject.SetActive(false);
    }

    private void OnSlideComplete()
    {
        var msg = Localization.instance.Get("tut_serif_confirm_username");
        registerScene.AppearText(msg);
    }

    private void SignUp()
    {
        TutorialService tutorialService = TutorialServiceGenerated.New();
        FirstTutorialState state = tutorialService.GetFirstTutorialState();

        // Surrounding whitespace is trimmed before the code is sent.
        var inviteCode = _inviteCode.value.Trim();

        var eventNames = new string[]{"1"};
        GalleTec.API.EventLog("ROLE_CREATE", eventNames);

        RegisterServiceGenerated.New()
                       .Signup(state.userName, state.userName, (int) state.positionType, state.avatar.id,
                               inviteCode, state.receivedFieldingGauge,
                               Login, (Metadata meta) => { HandleError(meta); }
        );
    }

    private void Login()
    {
        var service = UserServiceGenerated.New();
        // Unlike the avatar confirmation scene, Login gets true as a third argument here. After
        // the token is saved, it goes straight to MyPageScene.
        service.Login(
            () => {
                RegisterServiceGenerated.New().SaveToken(PushNotification.deviceToken,
                    () => {
                        GoToMyPage();
                    }, HandleError);
            }, HandleError, true);
    }

    private void GoToMyPage()
    {
        Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
    }

    /// <summary>
    /// Releases MarketManager before passing the error to the system message handler.
    /// </summary>
    public void HandleError(Metadata metadata) {
        MarketManager.Release();
        Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    private void CheckRestore()
    {
    }

    private void OnRestored(bool isRestored)
    {
        MarketManager.Release();

        Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
    }

    private void OnErrorRestored(string errorMessage)
    {
        Debug.LogError(errorMessage);

        MarketManager.Release();
        Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
    }

    private void OnBackButtonClick() {
        SlideToScene<RegisterUserNameScene>(SlideObject.SlideDirection.Right);
    }
}
