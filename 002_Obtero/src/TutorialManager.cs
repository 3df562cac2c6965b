/*
 * Singleton that steers the in-game tutorial, mainly by gating input through Unity layers.
 * Registered UICameras take events only from _currentLayer. While a tutorial step runs, that is
 * the tutorial layer, so only objects moved onto it, by tag or one at a time and tracked in
 * _gameObjects, can be touched; they are moved back to the default layer when the step ends. Init
 * must run before the layer calls, because it resolves the layer numbers from their names. The
 * class also vetoes scene changes before team selection, keeps explanation-board read flags
 * through a lazily loaded ReadData, picks yell replies and downloads the tutorial movie to the
 * cache.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Beltelio;
using Obtero.Models.Data;

// ゲーム内のチュートリアル全般の処理を行うマネージャー
public class TutorialManager : Singleton<TutorialManager>
{
    // 説明ボードの種類
    // ※リソース「StaticMasterData/ExplanationBoardDataTable」に格納するIDとして必要
    public enum Explanation
    {
        /// <summary>
        /// These values are the ids handed to ReadData and combined into event ids, so changing a
        /// number changes which read state it refers to.
        /// </summary>
        None = 0,
        PracticeFacility = 1,
        Rankup = 2,
        SchoolGuide = 3,
        PositionWish = 4,
        Friend = 5,
        MinigameBatting = 6,
        MinigameSnow = 8,
        FishingNormal = 9,
        FishingBoss = 10,
        MinigameKnock = 11,
        MinigameHomerun = 12,
        Mission = 13,
        Cutie = 14,
        SkillNote = 15,
        Showdown = 16,
        Corps = 17,
        MinigameCorps = 18,
        Duel = 19,
        MinigameDuelPitching = 20,
        AnimationSkip = 21,
        Meteor = 22,
        MeteorBoss = 23,
        Cycling = 24,
        CutieLevelDown = 25,
        EasyComposition = 26,
        OrderWish = 27,
        Dungeon = 28,
        RemoveSkill = 29,
    };

    // レイヤー名
    private enum LayerName
    {
        /// <summary>
        /// Only the names matter here: Init turns them into layer indices with
        /// LayerMask.NameToLayer, so they must match the project's layer names, and the numbers
        /// only seed the fields before Init.
        /// </summary>
        Default = 0,
        Tutorial = 1,
    };

    public enum TagName
    {
        /// <summary>
        /// ChangeLayer compares these names with GameObject.tag, so each one must match a Unity tag
        /// exactly.
        /// </summary>
        None = 0,
        TutorialTownGame = 1,                  // ゲーム
        TutorialTownGacha = 2,                  // ガチャ
        TutorialTownExtension = 3,                  // おでかけ
        TutorialTownShop = 4,                  // ショップ
        TutorialTownCollection = 5,                  // コレクション
        TutorialTownSchool = 6,                  // スクール
        TutorialGame = 7,                  // ゲーム
        TutorialGameArrow = 8,                  // 方向指定
        TutorialGameCommandSkill = 9,                  // スキルコマンド
        TutorialGameUseSkill = 10,                 // スキル実行
        TutorialGameUseSkillYes = 11,                 // スキル確認はい
        TutorialGameBack = 12,                 // 戻るボタン
        TutorialGameCommandYell = 13,                 // 声援コマンド
        TutorialGameTargetPlayer = 14,                 // ターゲット選択
        TutorialGameYellYes = 15,                 // 声援確認はい
        TutorialGameEquipment = 16,                 // 装備
        TutorialLocker = 17,                 // ロッカー
        TutorialGacha = 18,                 // ガチャ単発
        TutorialGlobalNaviGround = 19,
        TutorialGlobalNaviPractice = 20,
        TutorialGlobalNaviTown = 21,
        TutorialGameSelectSkill = 22,      // ゲームスキル選択
    }

    // 作成済みのカメラ
    [SerializeField]
    private List<UICamera> _cameras;

    // スポットライト
    public Spotlight spotlight;

    // 応援した回数
    private int _yellNumber = 0;

    // 変更されているレイヤー名
    public bool isLayerChanged
    {
        get
        {
            // True while cameras take events from the tutorial layer; before Init both fields hold
            // 1, so it reads true.
            return _currentLayer == _tutorialLayer;
        }
    }

    // 現在変更されているレイヤーのタグ名
    private TutorialManager.TagName _currentTagName = TutorialManager.TagName.None;

	// タイムライン再生番号
	//動画を変更したので未使用になりました。
	//(実機轉播のタイムライン再生番号)
	private int _gameTimelineSequenceNumber = 10;
	
	public int gameTimelineSequenceNumber { 
		get {
			return this._gameTimelineSequenceNumber;
		} 
		set {
			this._gameTimelineSequenceNumber = value;
		}
	}
	
    // チュートリアル動画が取得できているかどうか
    private bool _hasMovieFile = false;

	/// <summary>
	/// Becomes true only after CoLoadTutorialMovie has written the file into temporaryCachePath.
	/// </summary>
	public bool hasMovieFile {
		get {
			return _hasMovieFile;
		}
	}

	// 声援した回数
	private int _sendYellCount = 0;
	
	// 声援に応じてリプライセリフを返す
	public string GetYellReplyMessage ()
	{
		// No member of this class resets the counter, so calls 1 to 5 return their own lines (the
		// fourth with the user's name inserted) and every later call returns the default line.
		this._yellNumber++;
		switch (this._yellNumber) {
		case 1:
			return Localization.instance.Get ("tut_serif_game_phase_four_yell_reply_1");
		case 2:
			return Localization.instance.Get ("tut_serif_game_phase_four_yell_reply_2");
		case 3:
			return Localization.instance.Get ("tut_serif_game_phase_four_yell_reply_3");
		case 4:
			return string.Format (Localization.instance.Get ("tut_serif_game_phase_four_yell_reply_4"), MyUserData.Instance.name);
		case 5:
			return Localization.instance.Get ("tut_serif_game_phase_four_yell_reply_5");
		default :
			return Localization.instance.Get ("tut_serif_game_phase_four_yell_reply_default");
		}
	}

	// 声援した回数
	public int sendYellCount { 
		get {
			return this._sendYellCount;
		} 
		set {
			this._sendYellCount = value;
		}
	}

    /// <summary>解説ボードの既読状態用ReadData</summary>
    private ReadData _explanationBoardReadData = null;

    /// <summary>
    /// 既読状態管理用ReadDataの遅延Getter
    /// </summary>
    public ReadData explanationReadData { 
        get {
            // Loaded on first access; if Load returns null, the next access tries again and the
            // read methods below do nothing.
            if(_explanationBoardReadData == null)
            {
                _explanationBoardReadData = ReadData.Load("explanationBoard");
            }
            return _explanationBoardReadData;
        }
    }

    // チーム所属が必要なシーン
    private readonly List<Type> _teamRequiredScenes = new List<Type>()
    {
        typeof(CollectionFriendWishlistScene),
        typeof(FriendScene),
        typeof(InfirmaryScene),
        typeof(LeagueChangeScene),
        typeof(PlayerRankingScene),
        typeof(SchoolGuideScene),
        typeof(ScoutAppealListScene),
        typeof(ScoutAppealSearchScene),
        typeof(ScoutInviteListScene),
        typeof(ScoutProfileScene),
        typeof(TeamBoardScene),
        typeof(TeamCreateScene),
        typeof(TeamCreateSelectScene),
        typeof(TeamMemberListScene),
        typeof(TeamMemberRequestListScene),
        typeof(TeamRankingScene),
        typeof(TeamScoreHistoryScene),
        typeof(TeamScoreScene),
        typeof(TeamSearchScene),
        typeof(TeamTopScene),
        typeof(TeamTransferTopScene),
        typeof(MyTeamScene),
        typeof(OtherTeamScene),
    };

    // ゲームのシーン
    private readonly List<Type> _gameScenes = new List<Type>()
    {
        typeof(GameMainScene),
        typeof(GameResultScene),
        typeof(GameTopScene),
    };

    // レイヤー
    private int _currentLayer = (int)LayerName.Tutorial;
    /// <summary>
    /// Both hold 1 until Init replaces them with the looked-up indices.
    /// </summary>
    private int _defaultLayer = (int)LayerName.Tutorial;
    private int _tutorialLayer = (int)LayerName.Tutorial;

    // 初期化
    public override void Init()
    {
        base.Init();
        
        // レイヤー初期化
        this._defaultLayer = LayerMask.NameToLayer(LayerName.Default.ToString());
        this._tutorialLayer = LayerMask.NameToLayer(LayerName.Tutorial.ToString());
        // Starts on the default layer, so cameras deliver normal input until a ChangeLayer call.
        this._currentLayer = this._defaultLayer;
    }

	//---------------------------------------
	//処理の実行順序の関係でAwake=>Startに変更
	private void Start()
	{
		// シーン変更時はチュートリアルの進行状況をチェックする
		SceneManager.Instance.AddOnValidateChangeScene(ValidateChangeScene); 
	}
	
    /// <summary>
    /// チュートリアルの進行状況をチェックして、指定されたシーンへの遷移可否の判定を行う
    /// </summary>
    /// <param name='sceneType'>
    /// 遷移先もしくは開く予定のシーンType
    /// </param>
    private bool ValidateChangeScene(Type sceneType)
    {
        bool isValid = true;
        // The restrictions apply only until the TeamSelect phase is passed; after that every scene
        // is allowed.
        if(MyUserData.Instance.IsPassedTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamSelect) == false)
        {
            if(_teamRequiredScenes.Contains(sceneType))
            {
                // Team scenes are refused in every case before team selection.
                isValid = false;
            }
            else if(_gameScenes.Contains(sceneType))
            {
                // Game scenes are allowed only while the first tutorial is running; any other
                // scene stays allowed.
                isValid = MyUserData.Instance.IsInFirstTutorial();
            }
        }

        if(!isValid)
        {
            // The refusal is shown to the user before false goes back to SceneManager.
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("prohibited_scene_title"),
                Localization.instance.Get("prohibited_scene_message"),
                SystemMessageManager.DialogButtonType.Close);
        }
        return isValid;
    }

    // カメラを追加する
    public void AddCamera (UICamera targetCamera)
    {
        // A camera that is already registered is ignored.
        if (this._cameras.Contains (targetCamera) == false) {
            this._cameras.Add (targetCamera);
			// A new camera starts on the current layer, so it matches the cameras already
			// registered.
			targetCamera.eventReceiverMask = 1 << this._currentLayer;
            // Adds the tutorial layer to what the camera renders, so objects moved there stay
            // visible.
            targetCamera.cachedCamera.cullingMask |= 1 << _tutorialLayer;
        }
    }
	
    // レイヤーを変更する
    public void ChangeLayer (TutorialManager.TagName tagName)
    {
        // Cameras switch to the tutorial layer on every call.
        this.ChangeCameraLayers(this._tutorialLayer);
        
		// A new tag first returns the previous tag's objects; calling again with the same tag only
		// adds newly found objects.
		if (this._currentTagName != tagName) {
			this.RevertGameObjectLayers();
        	this._currentTagName = tagName;
		}
        
		string validTagName = tagName.ToString ();        
        // FindObjectsOfTypeAll also returns inactive objects, so tagged objects move even before
        // they are shown; only objects with a Collider are found, and their children keep their
        // layers.
        Collider[] allObjects = Resources.FindObjectsOfTypeAll<Collider> ();
        foreach (Collider allObject in allObjects) {
            if (allObject.gameObject.tag == validTagName) {
                this.ChangeGameObjectLayer(allObject.gameObject);
            }
        }
    }

    // レイヤーを変更する(GameObjet単位)
    public void ChangeLayer (GameObject targetGameObject, bool revertOther = false)
    {
        this.ChangeCameraLayers(this._tutorialLayer);

        // Reverting here also clears the tag, so a later ChangeLayer with the old tag treats it as
        // new.
        if (revertOther == true) {
            this.RevertGameObjectLayers ();
            this._currentTagName = TutorialManager.TagName.None;
        }

        if(targetGameObject != null)
        {
            this.ChangeGameObjectLayer(targetGameObject);
        }
    }

    // レイヤーを戻す(GameObject単位)
    public void RevertLayer (GameObject targetGameObject)
    {
        // Null is ignored; an untracked object is still set to the default layer.
        if (targetGameObject != null) {
            this.RevertGameObjectLayer(targetGameObject);
        }
    }

    // レイヤーを戻す
    public void RevertLayer ()
    {
        // Restores camera input and every tracked object, and forgets the tag.
        this.ChangeCameraLayers(this._defaultLayer);
        this.RevertGameObjectLayers();
        this._currentTagName = TutorialManager.TagName.None;
    }

    /// <summary>
    /// Switches only the cameras; no object changes layer.
    /// </summary>
    public void ChangeCameraLayer()
    {
        this.ChangeCameraLayers(this._tutorialLayer);
    }

    // カメラを入れ替える
    private void ChangeCameraLayers (int layer)
    {
        this._currentLayer = layer;
        for(int i = 0; i < this._cameras.Count; i++) {
            if (this._cameras[i] != null) {
                // The mask is one bit for the layer, so layer 8 gives 1 << 8, which is 256.
                this._cameras[i].eventReceiverMask = 1 << this._currentLayer;
            } else {
                // Destroyed cameras are dropped, and i steps back so the element that moves into
                // this slot is not skipped.
                this._cameras.RemoveAt(i);
                i--;
            }
        }
    }
    
    // レイヤーを入れ替える
    private List<GameObject> _gameObjects = new List<GameObject>();
    private void ChangeGameObjectLayer (GameObject targetGameObject)
    {
        // Each object is changed and tracked only once, so a later revert handles it once.
        if (this._gameObjects.Contains (targetGameObject) == false) {
            targetGameObject.layer = this._tutorialLayer;
            this._gameObjects.Add (targetGameObject);
        }
    }

    // レイヤーを戻す
    private void RevertGameObjectLayer (GameObject targetGameObject)
    {
        // Always writes the default layer, not whatever layer the object had before.
        targetGameObject.layer = this._defaultLayer;
        if (this._gameObjects.Contains (targetGameObject) == true) {
            this._gameObjects.Remove (targetGameObject);
        }
    }

    // レイヤーを戻す
    private void RevertGameObjectLayers ()
    {
        foreach (GameObject gameObject in this._gameObjects) {
            // Objects destroyed since they were tracked are skipped before the list is cleared.
            if (gameObject != null) {
                gameObject.layer = this._defaultLayer;
            }
        }
        this._gameObjects.Clear ();
    }

    // スポットライトを当てた後にレイヤーを変更する
    public void SpotlightThenChangeLayer(GameObject gameObject, Spotlight.OnShowComplete onComplete = null, float delay = 0f, float sizeRate = 1.2f)
    {
        // The object joins the tutorial layer only after the spotlight has closed in, without
        // reverting objects already there, and onComplete runs after that.
        this.spotlight.Show (gameObject.transform, () => {
            this.ChangeLayer(gameObject);
            if(onComplete != null) {
                onComplete();
            }
        }, 0f ,sizeRate);
    }

    //-----公開関数

    public void LoadTutorialMovie()
    {
        // The coroutine is stored so that StopLoadTutorialMovie can cancel it.
        this._downloadMovieCoroutine = StartCoroutine(this.CoLoadTutorialMovie());
    }

    private Coroutine _downloadMovieCoroutine = null;

    // 試すだけ
    private IEnumerator CoLoadTutorialMovie ()
    {
        // Cleared first, so hasMovieFile stays false during the download, after a failure and
        // after a cancel.
        this._hasMovieFile = false;
        string path = Obtero.Config.MOVIE_URL + "tutorial.mp4";
        WWW www = new WWW (path);
        yield return www;
        // On an error, nothing is written and the flag stays false.
        if (www.error != null) {
            // 失敗した
            yield break;
        }
        if (www != null && www.isDone) {
            // 読み込み成功
            string filePath = Application.temporaryCachePath + "/tutorial.mp4";
            // FileMode.Create overwrites any earlier copy in the cache.
            var fstream = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
            fstream.Write(www.bytes, 0, www.bytes.Length);
            fstream.Close();
            // Set only after the whole file has been written and closed.
            this._hasMovieFile = true;
        }
    }

    public void StopLoadTutorialMovie()
    {
        if(this._downloadMovieCoroutine != null)
        {
            // Stopping mid-download leaves hasMovieFile false; once the coroutine has ended, this
            // has no further effect.
            StopCoroutine(this._downloadMovieCoroutine);
            this._downloadMovieCoroutine = null;
        }
    }

    /// <summary>
    /// 解説ボードの種類から解説IDを取得して既読状態を保存する。
    /// </summary>
    /// <param name='explanation'>解説ボードの種類</param>
    public void ReadExplanation(TutorialManager.Explanation explanation)
    {
        // The enum value itself serves as the explanation id.
        ReadExplanation((int)explanation);
    }

    /// <summary>
    /// 解説ボードの種類とイベントマスタIDから解説IDを取得して既読状態を保存する。
    /// ※ランクアップ管理画面の解説を対象とする
    /// </summary>
    /// <param name='eventId'>イベントマスタID</param>
    /// <param name='explanation'>解説ボードの種類</param>
    public void ReadExplanation(int eventId, TutorialManager.Explanation explanation)
    {
        // An event-specific id: event 3 with Rankup (2) gives 302.
        int explanationId = GetEventExplanationId(eventId, explanation);
        ReadExplanation(explanationId);
    }

    /// <summary>
    /// 解説IDを指定して既読状態を保存する。
    /// </summary>
    /// <param name='explanationId'>解説ID</param>
    public void ReadExplanation(int explanationId)
    {
        if(this.explanationReadData != null)
        {
            // Does nothing when ReadData could not be loaded.
            this.explanationReadData.Read(new int[] {explanationId});
        }
    }

    /// <summary>
    /// 解説ボードの種類から解説IDを取得して既読状態を保存する。
    /// </summary>
    /// <param name='explanation'>解説ボードの種類</param>
    public void UnreadExplanation(TutorialManager.Explanation explanation)
    {
        UnreadExplanation((int)explanation);
    }

    /// <summary>
    /// 解説ボードの種類とイベントマスタIDから解説IDを取得して既読状態を保存する。
    /// ※ランクアップ管理画面の解説を対象とする
    /// </summary>
    /// <param name='eventId'>イベントマスタID</param>
    /// <param name='explanation'>解説ボードの種類</param>
    public void UnreadExplanation(int eventId, TutorialManager.Explanation explanation)
    {
        int explanationId = GetEventExplanationId(eventId, explanation);
        UnreadExplanation(explanationId);
    }

    /// <summary>
    /// 解説IDを指定して既読状態を保存する。
    /// </summary>
    /// <param name='explanationId'>解説ID</param>
    public void UnreadExplanation(int explanationId)
    {
        if(this.explanationReadData != null)
        {
            // Clears the read flag so the board counts as unread again; nothing happens without
            // ReadData.
            this.explanationReadData.Unread(new int[] {explanationId});
        }
    }

    /// <summary>
    /// 解説ボードの種類から解説IDを取得して既読状態を返す
    /// </summary>
    /// <returns>
    /// true ：既読
    /// false：未読
    /// </returns>
    /// <param name='explanation'>解説ボードの種類</param>
    public bool HasReadExplanation(TutorialManager.Explanation explanation)
    {
        return HasReadExplanation((int)explanation);
    }

    /// <summary>
    /// 解説ボードの種類とイベントマスタIDから解説IDを取得して既読状態を返す。
    /// ※ランクアップ管理画面の解説を対象とする
    /// </summary>
    /// <param name='eventId'>イベントマスタID</param>
    /// <param name='explanation'>解説ボードの種類</param>
    public bool HasReadExplanation(int eventId, TutorialManager.Explanation explanation)
    {
        int explanationId = GetEventExplanationId(eventId, explanation);
        return HasReadExplanation(explanationId);
    }

    /// <summary>
    /// 解説IDを指定して既読状態を返す。
    /// </summary>
    /// <returns>
    /// true ：既読
    /// fales：未読
    /// </returns>
    /// <param name='explanationId'>解説ID</param>
    public bool HasReadExplanation(int explanationId)
    {
        if(this.explanationReadData != null)
        {
            return this.explanationReadData.HasRead(explanationId);
        }

        // Without ReadData, every board counts as unread.
        return false;
    }

    /// <summary>
    /// イベントマスタIDと解説ボードの種類から解説IDを取得する
    /// 計算式：(イベントマスタID * 100) + 解説ボードID = 解説ID
    /// 解説ボードIDが<100になる前提
    /// ※ランクアップ管理画面のみを対象としている
    /// </summary>
    /// <returns>
    /// 解説ID
    /// </returns>
    /// <param name="eventId">イベントマスタID</param>
    /// <param name="explanation">解説ボードの種類</param>
    private int GetEventExplanationId(int eventId, TutorialManager.Explanation explanation)
    {
        // The board value fills the last two digits, so event 12 with Dungeon (28) gives 1228, and
        // a board value of 100 or more would land in the next event's range.
        return (eventId * 100) + (int)explanation;
    }
}
