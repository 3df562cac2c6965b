/*
 * Runs the last avatar-registration step. It shows the chosen avatar, position, user name and,
 * when worlds are enabled, the world, all read from the first-tutorial state. On OK it runs a
 * chain: an optional world switch with a bootstrap, then PreSignup, CheckDevice, TutorialJson,
 * Signup, Login and SaveToken, and finally slides to RegisterAvatarCompleteScene. Each step
 * continues only from the previous step's success callback, and errors go to the
 * SystemMessageManager. Layout index 0 or 1 is chosen again by IsEnableWorld on every property
 * read.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;

public class RegisterAvatarConfirmScene : SceneRoot
{
    /// <summary>
    /// Callback run once both the pre-signup check and the device check pass. OnCompeteButtonClick
    /// passes CompleteChangeWorld here.
    /// </summary>
    public delegate void OnSuccessCheckRegister();

    [SerializeField] private GameObject[] _roots;
    [SerializeField] private AvatarDisplay[] _avatarDisplays;
    [SerializeField] private UISprite[] _positionIcons;
    [SerializeField] private UILabel[] _positionNames;
    [SerializeField] private UILabel[] _userNames;
    [SerializeField] private ShirinkWidthLabel _worldName;
    [SerializeField] private BootStrapper      _bootStrap;

    /// <summary>
    /// These four properties pick index 0 when worlds are enabled and 1 otherwise. That is the same
    /// root Init activates.
    /// </summary>
    private AvatarDisplay _avatarDisplay { get { return ApplicationLogic.IsEnableWorld() ? _avatarDisplays[0] : _avatarDisplays[1]; } }
    private UISprite _positionIcon { get { return ApplicationLogic.IsEnableWorld() ? _positionIcons[0] : _positionIcons[1]; } }
    private UILabel _positionName { get { return ApplicationLogic.IsEnableWorld() ? _positionNames[0] : _positionNames[1]; } }
    private UILabel _userName { get { return ApplicationLogic.IsEnableWorld() ? _userNames[0] : _userNames[1]; } }
    private RegisterScene registerScene;

    public RegisterAvatarConfirmScene() { }

    public override void Awake() {
        // The scene file held two layouts (0 with a world, 1 without): a root each with an avatar
        // display, a position icon, the position name and the user name; the roots slide.
        if (_roots.Length == 0) {
            // The two layouts are built in code only when no roots were serialized. slideObjects
            // is filled before base.Awake runs.
            _roots = new GameObject[2]; _avatarDisplays = new AvatarDisplay[2]; _positionIcons = new UISprite[2]; _positionNames = new UILabel[2]; _userNames = new UILabel[2];
            for (int i = 0; i < 2; i++) {
                _roots[i] = new GameObject("_root" + i); _roots[i].transform.parent = transform;
                _avatarDisplays[i] = Instantiate(Resources.Load<AvatarDisplay>("AvatarDisplay"), _roots[i].transform);
                _positionIcons[i] = NGUITools.AddChild<UISprite>(_roots[i]);
                _positionNames[i] = NGUITools.AddChild<UILabel>(_roots[i]); _positionNames[i].name = "_positionName";
                _userNames[i] = NGUITools.AddChild<UILabel>(_roots[i]); _userNames[i].name = "_userName";
            }
            slideObjects = new SlideObject[] { _roots[0].AddComponent<SlideObject>(), _roots[1].AddComponent<SlideObject>() };
        }
        base.Awake();
    }

    public override void Init() {
        base.Init();

        // The first-tutorial state holds the choices from the earlier registration steps: avatar,
        // position, user name, world and invite code.
        FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();

        // Exactly one of the two layout roots is active, and it is the one the properties select.
        _roots[0].SetActive(ApplicationLogic.IsEnableWorld() == true);
        _roots[1].SetActive(ApplicationLogic.IsEnableWorld() == false);

        // AllAvatarSetUp takes a list, so the one chosen avatar is wrapped in a single-item list
        // and then shown as the current avatar.
        List<AvatarData> avatars = new List<AvatarData>();
        avatars.Add(state.avatar);

        _avatarDisplay.AllAvatarSetUp(avatars, state.positionType);
        _avatarDisplay.DisplayAvatarChange(avatars[0]);

        // For example, a position whose id is 3 gives the sprite name "icon_positiontype_37_3".
        _positionIcon.spriteName = "icon_positiontype_37_" + state.positionType.GetId();
        _positionName.text       = state.positionType.GetName();
        _userName.text           = state.userName;

        if (ApplicationLogic.IsEnableWorld())
        {
            // The world name label is set only in the world layout. Without worlds it is left
            // untouched.
            WorldData world = MasterDataManager.GetWorld(state.worldId);
            _worldName.text = world.name;
        }
    }


    public override void StartScene() {
        base.StartScene();

        // The state is read again here rather than kept from Init.
        FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();

        // RegisterScene is the parent that owns the OK and back buttons and the speech text; this
        // scene only configures them.
        registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();


        _avatarDisplay.PlayPositionAnimation(state.positionType);

        var message = Localization.instance.Get("tut_button_register_avatar_confirm");
        registerScene.SetOkButtonLabel(message);
        registerScene.SetOkButtonEnable(true); // 確認後にボタン解除するので

        // This replaces the handlers set by the previous step, so OK now starts sign-up and back
        // goes one step back.
        registerScene.SetButtonEvents(OnCompeteButtonClick, OnBackButtonClick);
        registerScene.SetActiveButtons(true, true);

        // The prompt text appears only after the slide-in finishes, through OnSlideComplete.
        SlideObject.onCompleteOnce += OnSlideComplete;

    }


    private void OnSlideComplete()
    {
        var msg = Localization.instance.Get("register_select_confirm_message");
        registerScene.AppearText(msg);
    }

    private void OnCompeteButtonClick() {

        registerScene.SetOkButtonEnable(false); // ボタンはやり直し禁止なので押させない

        TutorialService tutorial = TutorialServiceGenerated.New();
	    FirstTutorialState state = tutorial.GetFirstTutorialState();

        // If the player picked a world other than the current one, several things happen before
        // the login check. The cache is cleared, the world id is set, the master data host is
        // switched to that world, and the bootstrapper runs again. Bootstrap errors go to the
        // system message handler. If the world is unchanged, the check starts at once.
        if (MyUserData.Instance.worldId != state.worldId)
        {
            // ワールド切替
            ApplicationLogic.ClearCache();

            MyUserData.Instance.worldId = state.worldId;
            WorldData worldData = MyUserData.Instance.currentWorld;
            MasterDataManager.ChangeHost(worldData);

            _bootStrap.BootStrap
            (
                () => { CheckLogin(CompleteChangeWorld); },
                (meta) => { Singleton<SystemMessageManager>.Instance.HandleError(meta); }    
            );
        }
        else 
        {
            CheckLogin(CompleteChangeWorld);
        }
    }


    /// <summary>
    /// Runs after both checks pass, whether or not the world changed. It posts the tutorial data
    /// for the chosen avatar id and calls SignUp on success.
    /// </summary>
    private void CompleteChangeWorld()
    {
        TutorialService tutorial = TutorialServiceGenerated.New();
        FirstTutorialState state = tutorial.GetFirstTutorialState();

        tutorial.TutorialJson(state.avatar.id, () => { SignUp(); }, Singleton<SystemMessageManager>.Instance.HandleError);
    }


    /// <summary>
    /// PreSignup, given the OS type, reports whether this device already has an account. If it does
    /// not, the device check follows. If it does, a dialog is shown and its OK button changes to
    /// TopScene, leaving registration.
    /// </summary>
    private void CheckLogin(OnSuccessCheckRegister onSuccessCheckRegister) {
        RegisterService service = RegisterServiceGenerated.New();
        service.PreSignup(
            Config.osType, 
            (isRegistered) => 
            {
                if (isRegistered == false) 
                {
                    CheckRegister(onSuccessCheckRegister);
                }
                else
                {
                    // 端末で新規登録可能にしたらログインでトップに戻してエラー表示
                    DialogWindow.Open(
                        title          : Localization.instance.Get("signup_error_title_registered"),
                        body           : Localization.instance.Get("signup_error_message_registered"),
                        buttonParams1  : new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, ()=> { Singleton<SceneManager>.Instance.ChangeScene<TopScene>(); })
                    );
                }
            },
            (meta) =>{ Singleton<SystemMessageManager>.Instance.HandleError(meta); }
        );
    }

    /// <summary>
    /// Registrable with no message continues at once. Registrable with a message first shows that
    /// message in a confirm dialog and continues on OK. Not registrable shows the server message,
    /// or a stock text when it is empty, behind an OK button that does nothing.
    /// </summary>
    private void CheckRegister(OnSuccessCheckRegister onSuccessCheckRegister) { 
	    RegisterService service = RegisterServiceGenerated.New();
		service.CheckDevice(
            (isRegisterable, message) => 
            {
                if (isRegisterable)
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        onSuccessCheckRegister();
                    }
                    else 
                    {
                        DialogWindow.Open(
                            title        : Localization.instance.Get("confirm"),
                            body         : message,
                            buttonParams1: new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, ()=> { onSuccessCheckRegister(); }));
                    }
                }
                else {

                    DialogWindow.Open(
                        title        : Localization.instance.Get("signup_error_title"),
                        body         : string.IsNullOrEmpty(message) ? Localization.instance.Get("signup_error_message_other") : message,
                        buttonParams1: new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, ()=> {}));
                }
            },
            (metadata) => { Singleton<SystemMessageManager>.Instance.HandleError(metadata); }
		);
    }

    /// <summary>
    /// Removes the character speech scene, then slides right to the world step when worlds are
    /// enabled, or to the name step otherwise.
    /// </summary>
    private void OnBackButtonClick() {

        Singleton<SceneManager>.Instance.RemoveScene<CharacterSerifScene>(false);
        if (ApplicationLogic.IsEnableWorld())
        {
            SlideToScene<RegisterWorldScene>(SlideObject.SlideDirection.Right);
        }
        else 
        {
            SlideToScene<RegisterNameScene>(SlideObject.SlideDirection.Right);
        }
    }

    /// <summary>
    /// The user name is passed as both of the first two Signup arguments, and the position enum is
    /// sent as its int value.
    /// </summary>
    private void SignUp() {
        TutorialService tutorialService = TutorialServiceGenerated.New();
		FirstTutorialState state = tutorialService.GetFirstTutorialState();
		RegisterServiceGenerated.New().Signup(state.userName, state.userName, (int)state.positionType, state.avatar.id
			, state.inviteCode
            , state.receivedFieldingGauge
			, Login, (Metadata meta)=>{ HandleError(meta); }
		);
    }

    /// <summary>
    /// After login the push device token is saved. Only when that succeeds is the speech scene
    /// removed, the register contents slid out and the complete scene slid in.
    /// </summary>
    private void Login() {
		UserService userService = UserServiceGenerated.New();
		userService.Login(
			() => {
				RegisterServiceGenerated.New().SaveToken(PushNotification.deviceToken, () => {
                    Singleton<SceneManager>.Instance.RemoveScene<CharacterSerifScene>(false);
                    registerScene.SlideOutContents(SlideObject.SlideDirection.Left);
                    SlideToScene<RegisterAvatarCompleteScene>(SlideObject.SlideDirection.Left);
                    // 完了したことを記録
                    Singleton<SceneManager>.Instance.GetScene<RegisterScene>().isConfirm = true;
                }, HandleError);
			}, HandleError);
    }

    private void GoToMyPage() {
        Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
    }

    /// <summary>
    /// This is the shared error path for sign-up, login and token saving, and also the game-API
    /// error hook of CheckRestore. It releases MarketManager before showing the error.
    /// </summary>
    public void HandleError (Metadata metadata) {
        MarketManager.Release();
        Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    /// <summary>
    /// Subscribes to MarketManager's events before starting the restore. A restore, or a platform
    /// error, releases MarketManager and changes to MyPageScene. A game-API error only shows the
    /// error.
    /// </summary>
    private void CheckRestore() {
        MarketManager.Initialize();
        MarketManager.onRestored += OnRestored;
        MarketManager.onErrorGameAPI += HandleError;
        MarketManager.onErrorPlatformAPI += OnErrorRestored;
        MarketManager.RestoreTransaction();
    }

	private void OnRestored(bool isRestored) {
		MarketManager.Release();

        Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
	}

	private void OnErrorRestored(string errorMessage) {
		Debug.LogError(errorMessage);

		MarketManager.Release();
        Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
	}
}
