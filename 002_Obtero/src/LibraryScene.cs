/*
 * Runs the library menu screen. Awake declares the companion scenes, builds four child objects
 * that each carry a Button, and hooks up the opinion-box tap before base.Awake() runs. Init sets
 * up the shared character speech scene and turns a list of button entries into the visible
 * buttons. StartScene makes the character speak a random line. Each tap either shows a notice
 * dialog, moves to another scene, or sends a support request that carries the user's uid.
 */
using Beltelio;
using GalleTec;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LibraryScene : SceneRoot
{

    [SerializeField]
    private CharacterSerifScene.Param _characterParam;
    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;
    [SerializeField]
    private Button[] _buttons;

    private CharacterSerifScene _characterSerifScene;

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        // The scene file held four buttons for the entries Init lists.
        _buttons = new Button[4];
        for (int i = 0; i < _buttons.Length; i++)
        {
            GameObject button = new GameObject("_button" + i); button.transform.parent = transform;
            _buttons[i] = button.AddComponent<Button>();
        }
        base.Awake();
        WireTaps("OnTapOpinionBox"); // as the scene file wired
    }

    public override string GetHeader()
    {
		// The header text key depends on the application-wide isAppleGuard flag, which also
		// decides in Init whether the help button appears.
		if(Obtero.Logic.ApplicationLogic.Instance.isAppleGuard){
			return Localization.instance.Get("header_library_when_apple_guard");
		}else{
			return Localization.instance.Get("header_library");
    	}
	}

    public override CommonScene.HeaderType GetHeaderType() { return CommonScene.HeaderType.Title; }

    protected override global::CommonScene.NaviType GetNaviType() { return CommonScene.NaviType.NaviWithBack; }

    public override global::CommonScene.NaviTab GetNaviTab() { return CommonScene.NaviTab.Town; }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }


    public override void Init()
    {
        base.Init();
        _characterSerifScene = SceneManager.Instance.GetScene<CharacterSerifScene>();
        _characterSerifScene.Setup(_characterParam, _barWithTitleParam);
        // The order in which entries are added is the order of the buttons on screen, because
        // entry i goes to _buttons[i].
        List<Button.ButtonParams> buttonParamList = new List<Button.ButtonParams>() {
        };

        buttonParamList.Add(new Button.ButtonParams("btn_l_friendship_episode", OnTapFriendshipEpisode, playSound: SeId.Button));
        buttonParamList.Add(new Button.ButtonParams("btn_l_victory_episode"   , OnTapKoshienWinningTeamFriendshipEpisode, playSound: SeId.Button));

		// With isAppleGuard set, the list has three entries, so the fourth button is hidden;
		// otherwise there are four entries and every button is used.
		if(!Obtero.Logic.ApplicationLogic.Instance.isAppleGuard){
        buttonParamList.Add(new Button.ButtonParams("btn_l_help", OnTapHelp, playSound: SeId.Button));
		}

		
        buttonParamList.Add(new Button.ButtonParams("btn_l_tournament_newspaper", OnTapGameNewspaper, playSound: SeId.Button));

        // Buttons beyond the entry count are deactivated instead of being left with old settings,
        // so a shorter list never shows stale buttons.
        for (int i = 0; i < _buttons.Length; i++)
        {
            Button button = _buttons[i];
            if (i < buttonParamList.Count)
            {
                button.gameObject.SetActive(true);
                button.SetUp(buttonParamList[i]);
            }
            else
            {
                button.gameObject.SetActive(false);
            }
        }
    }

    public override void StartScene()
    {
        // Random.Range with int bounds excludes the maximum, so randomIndex is 1, 2 or 3, picking
        // a key from "..._top_1" to "..._top_3".
        int randomIndex = UnityEngine.Random.Range(1, 4);
        string key = "library_header_serif_top_" + randomIndex;
        _characterSerifScene.Appear(Localization.instance.Get(key), null);
        base.StartScene();
    }

    /// <summary>
    /// Both episode buttons only open a fixed notice dialog and never leave this scene.
    /// </summary>
    private void OnTapFriendshipEpisode()
    {
        DialogWindow.Open("提醒", "此功能暫不開放");
    }
    private void OnTapKoshienWinningTeamFriendshipEpisode()
    {
        DialogWindow.Open("提醒", "此功能暫不開放");
    }



    private void OnTapHelp()
    {
		// This repeats the Init check, so help stays unreachable in that mode even if the handler
		// is called.
		if(Obtero.Logic.ApplicationLogic.Instance.isAppleGuard){
	        return;
		}
        SceneManager.Instance.ChangeScene<HelpTopScene>(null, true);
    }

    private void OnTapGameNewspaper()
    {
        SceneManager.Instance.ChangeScene<GameArchiveListScene>(null, true);
    }

    private void OnTapOpinionBox()
    {
        // The user's numeric uid is sent as a string, with "0" as the first argument to
        // API.Support.
        string uid = API.GetUserInfo().uid.ToString();
        API.Support("0", uid);
    }
}
