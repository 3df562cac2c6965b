/*
 * Shows the registration-complete message in a large talk window with the character standing on
 * the left, and starts loading the tutorial movie meanwhile. Once the player closes the talk
 * manually, it logs the role-creation event and moves on to farm selection.
 */
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;

public class RegisterAvatarCompleteScene : SceneRoot
{
    public RegisterAvatarCompleteScene() { }
	public override BgmId bgmId { get { return BgmId.Common; } }

	public override void Init()
	{
	    base.Init();
		var msg = Localization.instance.Get("register_complete_message");
		var story = StoryData.CreateStory(msg, 201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);
        TalkLargeScene.Open(
            story, null, NextScene, TalkSceneBase.CloseType.Manual);
        var tutorialManager = Singleton<TutorialManager>.Instance;
        tutorialManager.LoadTutorialMovie();
	}

	/// <summary>
	/// Called by the talk window when it closes. The event tag "0" sets this path apart from the
	/// "1" that RegisterCheckScene sends.
	/// </summary>
	private void NextScene()
	{
        var eventNames = new string[]{"0"};
		GalleTec.API.EventLog("ROLE_CREATE", eventNames);

		// This scene is removed only after the next scene has been added.
		Singleton<SceneManager>.Instance.AddScene<RegisterFarmsSelectScene>(() =>
		    {
		        Remove(false);
		    });
	}
}
