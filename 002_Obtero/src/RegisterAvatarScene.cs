/*
 * Runs the avatar-choice step of registration. InitAsync loads all master avatars into the display
 * and finishes base initialization only once that completes. StartScene selects the avatar saved
 * in the first-tutorial state, or the first master avatar if none is saved. It then wires the
 * selector and the parent RegisterScene buttons and slides the content in. Picking another avatar
 * updates the info and plays the run animation; OK stores the avatar and moves to the position
 * step, and back returns to the top step.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class RegisterAvatarScene : SceneRoot
{
    public AvatarSelector       avatarSelector;
    public RegisterAvatarInfo   avatarInfoMain;

    private AvatarData          _currentAvatar;
    private RegisterScene registerScene;

    public RegisterAvatarScene() { }

    public override void Awake() {
        // The scene file listed its content as slide objects; the avatar view slides here.
        if (slideObjects.Length == 0) slideObjects = new SlideObject[] { avatarInfoMain.gameObject.AddComponent<SlideObject>() };
        base.Awake();
    }

    public override void InitAsync(System.Action onComplete) {
        TutorialService tutorial = TutorialServiceGenerated.New();
        List<AvatarData>    masterAvatars   = tutorial.GetAvatars();
        FirstTutorialState  state           = tutorial.GetFirstTutorialState();
        avatarInfoMain.AllAvatarSetUp(masterAvatars, state.positionType,
            () =>
            {
                // Base initialization, and so onComplete, waits for the avatar display setup to
                // finish.
                base.InitAsync(onComplete);
            }
        );
    }

    public override void StartScene() {
        base.StartScene();

        TutorialService tutorial = TutorialServiceGenerated.New();
        List<AvatarData>    masterAvatars   = tutorial.GetAvatars();
        FirstTutorialState  state           = tutorial.GetFirstTutorialState();

        // Falls back to the first master avatar when no avatar was chosen earlier.
        _currentAvatar = state.avatar ?? masterAvatars[0];

        avatarInfoMain.SetUp(_currentAvatar, state.positionType);
        avatarInfoMain.AvatarChange(_currentAvatar);

        avatarSelector.SetUp(masterAvatars, OnSelectAvatar, _currentAvatar);

        var message = Localization.instance.Get("tut_button_select_player");
        registerScene = Singleton<SceneManager>.Instance.GetActiveScene<RegisterScene>();
        registerScene.SetOkButtonLabel(message);
        registerScene.SetOkButtonEnable(true);

        registerScene.SetButtonEvents(OnOkButtonClick, OnBackButtonClick);

        registerScene.SlideInContents(SlideObject.SlideDirection.Right);

        // The prompt text and the run animation wait until the slide completes.
        SlideObject.onCompleteOnce += OnSlideComplete;
    }

    private void OnSlideComplete()
    {
        var msg = Localization.instance.Get("register_select_player_message");
        registerScene.AppearText(msg);

        avatarInfoMain.avatarDisplay.currentAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
    }


    private void OnSelectAvatar(AvatarData avatar) {
        // Tapping the avatar already shown does nothing.
        if (_currentAvatar == avatar) {
            return;
        }

        _currentAvatar = avatar;

        TutorialService  tutorial = TutorialServiceGenerated.New();
        FirstTutorialState state = tutorial.GetFirstTutorialState();

        avatarInfoMain.SetUp(avatar, state.positionType);
        avatarInfoMain.AvatarChange(avatar);

        avatarInfoMain.avatarDisplay.currentAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
    }

    private void OnBackButtonClick() {
        SlideToScene<RegisterTopScene>(SlideObject.SlideDirection.Right);
    }


    public void OnOkButtonClick() {
        // The selection is written to the tutorial state only here; leaving with back does not
        // store it.
        TutorialServiceGenerated.New().SetAvatar(_currentAvatar);
        SlideToScene<RegisterPositionScene>(SlideObject.SlideDirection.Left);
    }
}
