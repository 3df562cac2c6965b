/*
 * Runs the minigame result screen: it clones one result panel chosen by minigame type, sizes the
 * paper background around it, slides the screen in and out, and drives the quit and play-again
 * buttons. Callers run Setup, which creates or reuses _result and calls its Setup, and then Show,
 * which slides in and then starts the panel's animation with the completion callback. ShowComplete
 * passes a skip request to the panel. Afterwards SetupCompleteButtons and ShowCompleteButtons
 * offer the next step, and Hide slides out and hides those buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Beltelio;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models;
using Obtero.Models.State;
using Obtero.Models.Data;

/// <summary>
/// リザルト画面のパネルをコントロールするビュー
/// </summary>
public class MiniGameResultController : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// 獲得したアイテムの情報
    /// </summary>
    public class GotItemParam
    {
        /// <summary>
        /// 演出前の貯まったポイント
        /// </summary>
        public long prevPoint;

        /// <summary>
        /// 演出後の貯まったポイント
        /// </summary>
        public long point;

        /// <summary>
        /// 獲得したアイテム情報
        /// </summary>
        public List<ProductEntity> products;

        public GotItemParam() {}

        public GotItemParam(long prevPoint, long point, List<ProductEntity> products)
        {
            this.prevPoint = prevPoint;
            this.point = point;
            this.products = products;
        }

        public ProductEntity firstProduct
        {
            get
            {
                // Returns null when the list is null or empty; otherwise the first entry.
                return products != null && 0 < products.Count ? products[0] : null;
            }
        }
        public ProductEntity lastProduct
        {
            get
            {
                // Returns null when the list is null or empty; otherwise the last entry.
                return products != null && 0 < products.Count ? products[products.Count - 1] : null;
            }
        }
    }

	[SerializeField] SlideInOutObject _slide;

	[SerializeField] MiniGameRaidResult _singleRaidResultPrefab;
	[SerializeField] MiniGameTeamBattleResult _teamBattleResultPrefab;
	[SerializeField] MiniGameHomerunResult _homerunResultPrefab;
	[SerializeField] MiniGameTeamShowdownResult _teamShowdownResultPrefab;
	[SerializeField] MiniGameCorpsResult _corpsResultPrefab;
	[SerializeField] MiniGameDuelResult _duelResultPrefab;

	[SerializeField] Transform _centerPosition;
	[SerializeField] UISprite _paper;
	[SerializeField] UISprite _paperBg;
	[SerializeField] Button _quitButton;
	[SerializeField] Button _playAgainButton;
	[SerializeField] NumberImage _needPhysical;
	[SerializeField] MiniGameResultBonusBalloon _bonusBalloon;
    [SerializeField] GameObject _buttonsRoot;
	[SerializeField] MiniGameBossRemainTime _bossRemainTime;
	[SerializeField] UISprite _completeButtonLabelSprite;

	private bool        _isSlide = false;
	/// <summary>
	/// Created by the first Setup only; later Setups reuse it whatever event type they are given.
	/// </summary>
	private MiniGameResultBase _result;
	protected OnCompleteDelegate _onComplete;
	private OnCompleteDelegate _onQuitGame;
	private OnCompleteDelegate _onPlayAgain;
    /// <summary>
    /// Passed to the duel panel at clone time, so it must be set before the first Setup of a duel.
    /// </summary>
    protected OnCompleteDelegate _onAllItemsGrewUp;

	public delegate void OnCompleteDelegate();

    /// <summary>
    /// 初期化
    /// </summary>
	public override void Awake ()
	{
		base.Awake();
		// The raid's result was a prefab of its own, holding its parts, as the scene file pointed it.
		_singleRaidResultPrefab = Resources.Load<MiniGameRaidResult>(typeof(MiniGameRaidResult).Name);
		// as the scene file wired: the complete buttons
		WireTaps(new[] { _quitButton.gameObject, _playAgainButton.gameObject }, new[] { "OnTapQuit", "OnTapPlayAgain" });

		_slide.SlideOut(true);    // インスタンス生成時に隠しておく
	}

	public override void Format ()
	{		
		base.Format ();
        _onQuitGame = null;
        _onQuitGame = null;
	}

	// Update is called once per frame
	public void Update () {
		// Escape triggers quit only while the quit button is active in the hierarchy, so it does
		// nothing during the animation.
		if (Input.GetKeyDown(KeyCode.Escape) && _quitButton.gameObject.activeInHierarchy)
		{
			OnTapQuit();
		}
	}

	/// <summary>
	/// 逐次リザルトをセットする
	/// </summary>
	public void Setup(EventMinigameType eventType, bool isTalk, bool isWin)
	{
		// CompleteSlide starts the panel's animation only while this is false.
		_isSlide = false;
		if (_result == null)
		{
			// Single and team multi-raid share the raid panel, and unknown types fall back to the
			// team-battle panel; some types also resize the paper.
			switch(eventType)
			{
				case EventMinigameType.SingleRaid:
                case EventMinigameType.TeamMultiRaid:
					_result = ObjectUtil.CloneGameObject(_singleRaidResultPrefab, transform);
                    break;
				case EventMinigameType.TeamBattle:
					_result = ObjectUtil.CloneGameObject(_teamBattleResultPrefab, transform);
					break;
				case EventMinigameType.HomerunDerby:
					_result = ObjectUtil.CloneGameObject(_homerunResultPrefab, transform);
					_paper.transform.localPosition = new Vector3(0, -25, 0);
					_paper.height = 588;
					_paperBg.transform.localPosition = new Vector3(0, -25, 0);
					_paperBg.height = 666;
					break;
				case EventMinigameType.TeamShowdown:
					_result = ObjectUtil.CloneGameObject(_teamShowdownResultPrefab, transform);
					_paper.transform.localPosition = new Vector3(0, -10, 0);
					_paper.height = 544;
					break;
                case EventMinigameType.Corps:
                    // 「失敗」「勝ち」で土台座標を変更(上に少し移動)
                    _result = ObjectUtil.CloneGameObject(_corpsResultPrefab, transform);
                    // Must run after the clone because it moves _result's transform.
                    SetupCorpsPaper(isTalk, isWin);
                    break;
                case EventMinigameType.Duel:
                    // NPCのセリフ座標を初期化(決め打ち)
					_result = ObjectUtil.CloneGameObject(_duelResultPrefab, transform);
                    SetupDuelPaper();
                	// 全アイテムグローアップ判定用コールバックをセットする.
                	(_result as MiniGameDuelResult).SetAllItemsGrewUpCallback(_onAllItemsGrewUp);
                    break;
				default:
					_result = ObjectUtil.CloneGameObject(_teamBattleResultPrefab, transform);
					break;
			}
        }
        else
        {
            // On reuse only Corps and Duel lay out again, because their layout depends on per-play
            // data (talk or win flags, rival type).
            if (eventType == EventMinigameType.Corps)
            {
                SetupCorpsPaper(isTalk, isWin);
            }
            else if (eventType == EventMinigameType.Duel)
            {
                SetupDuelPaper();
            }
        }

		// Set in world space before the panel's Setup, which for the raid panel copies it into the
		// next-item part.
		_result.centerPosition = _centerPosition.position;
		_result.Setup();
	}

    /// <summary>
    /// コーポレイト仕様の紙面の設定をする
    /// </summary>
    /// <param name="isTalk">If set to <c>true</c> is talk.</param>
    /// <param name="isWin">If set to <c>true</c> is win.</param>
    private void SetupCorpsPaper(bool isTalk, bool isWin)
    {
        CorpsState state = CorpsLogic.GetState();
        if (isTalk)
        {
            Debug.Log("Talk NPC");
            // With an NPC talking, the slide is offset and the buttons sit at zero; without one,
            // the slide sits at zero and the buttons are offset instead.
            _slide.Setup(new Vector3(-110, 0, 0));
            if (_buttonsRoot != null)
            {
                _buttonsRoot.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            Debug.Log("Not Talk NPC");
            _slide.Setup(Vector3.zero);
            if (_buttonsRoot != null)
            {
                _buttonsRoot.transform.localPosition = new Vector3(-110, 0, 0);
            }
        }
		// 失敗は高さが短い
		if (isWin) {
			_paper.transform.localPosition = new Vector3(0, -16, 0);
			_paper.height = 562;
			_paperBg.transform.localPosition = new Vector3(0, -7, 0);    // 2px切り捨て
			_paperBg.height = 618;
			_result.transform.localPosition = new Vector3(0, 6, 0);     // 3px切り捨て
		}
		else {
			_paper.transform.localPosition = new Vector3(0, -3, 0);
			_paper.height = 462;
			_paperBg.transform.localPosition = new Vector3(0, 7, 0);	// 2px切り捨て
			_paperBg.height = 520;
			_result.transform.localPosition = new Vector3(0, -28, 0);	// 3px切り捨て
		}
        // NPC報酬の追加＆ボーナス情報のために「ボーナスを必ずもらってください」の文章を追加した時
        var bpSections = MasterDataManager.GetEventPointIncentiveSections(state.eventId.Value,
                             EventPointType.BP);
        // Adds room for the BP incentive text, e.g. a win becomes paper 622, background 678 and
        // panel y 40 (6 + 34).
        if (bpSections != null && 0 < bpSections.Count)
        {
            _paper.height += 60;
            _paperBg.height += 60;
            _result.transform.localPosition += new Vector3(0, 34, 0);     // 3px切り捨て
        }
    }

	/// <summary>
	/// デュエル仕様の紙面の設定をする
	/// </summary>
	private void SetupDuelPaper()
	{
        DuelState state = DuelLogic.GetState();
        // The duel layout always uses the offset slide and the buttons at zero, like a corps
        // result with an NPC talking.
        _slide.Setup(new Vector3(-110, 0, 0));
        if (_buttonsRoot != null)
        {
            _buttonsRoot.transform.localPosition = new Vector3(0, 0, 0);
        }
        // ライバル情報有無で位置を調整
        if (state.duelInfo.afterUserRival.rivalData.type == RivalData.Type.Bonus)
        {
            Debug.Log("SetupDuelPaper:Bonus");
            _paper.transform.localPosition = new Vector3(0, 70, 0);
            _paper.height = 602;
            _paperBg.transform.localPosition = new Vector3(0, 78, 0);
            _paperBg.height = 678;
            _result.transform.localPosition = new Vector3(0, 125, 0);
        }
        else
        {
            Debug.Log("SetupDuelPaper:Normal");
            _paper.transform.localPosition = new Vector3(0, 15, 0);
            _paper.height = 682;
            _paperBg.transform.localPosition = new Vector3(0, 23, 0);
            _paperBg.height = 738;
            _result.transform.localPosition = new Vector3(0, 105, 0);
        }
    }

    /// <summary>
    /// 表示する
    /// </summary>
    public void Show(OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;
        this.gameObject.SetActive(true);
        // The panel's animation starts only after the slide-in finishes, so nothing plays while
        // the screen is still moving.
        _slide.SlideIn(false, () =>
        {
			CompleteSlide();
        });
    }

	private void CompleteSlide()
	{
		if (!_isSlide)
		{
			_result.Show(_onComplete);
		}
	}

	public void ShowComplete()
	{
		// Calls Skip rather than the panel's ShowComplete, so repeated taps step through the
		// panel's stages.
		_result.Skip();
	}

	/// <summary>
	/// 非表示にする
	/// </summary>
	public void Hide()
	{
		// The buttons are hidden and the object deactivated only after the slide-out completes.
		_slide.SlideOut(false, () =>
        {
			HideCompleteButtions();
			this.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Stores the handlers that the button taps and the Escape key call.
	/// </summary>
	public void SetupCompleteButtons(OnCompleteDelegate onPlayAgain, OnCompleteDelegate onQuitGame)
	{
		_onPlayAgain = onPlayAgain;
	    _onQuitGame = onQuitGame;
	}

    /// <summary>
    /// 全アイテムグローアップ達成時の遷移先をセットする.
    /// </summary>
    /// <param name="onAllItemsGrewUp">OnPlazyAgain / OnQuitGame.</param>
    public void SetupAllItemsGrewUpNotification(OnCompleteDelegate onAllItemsGrewUp)
    {
        _onAllItemsGrewUp = onAllItemsGrewUp;
    }

	public void ShowCompleteButtons(bool isRivalLevelUp, bool canPlayAgain, bool isKeepLevel, int needPhysical, DateTime? expiredAt)
	{
		if (_completeButtonLabelSprite != null)
		{
			// Label priority: keep level first, then rival level-up, otherwise the default label.
			_completeButtonLabelSprite.spriteName = isKeepLevel ? "btn_vs_again_label_3" : isRivalLevelUp ? "btn_vs_again_label_2" : "btn_vs_again_label_1";
			_completeButtonLabelSprite.MakePixelPerfect();
		}

		_quitButton.gameObject.SetActive(true);
		_playAgainButton.gameObject.SetActive(canPlayAgain);
		// Enables both buttons even when play-again is inactive, and resets the cost color.
		EnableCompleteButtons();
		// The cost is shown negated, e.g. a need of 10 displays as -10.
		_needPhysical.number = -needPhysical;
		_needPhysical.color = Color.white;
		if (canPlayAgain)
		{
			_bonusBalloon.Setup();
			_bossRemainTime.color = Color.white;
			// When the boss time runs out, play-again and its cost are greyed out;
			// isDestroiedObject guards against a screen destroyed in the meantime.
			_bossRemainTime.Show(expiredAt, () =>
			{
				if (!isDestroiedObject)
				{
					_bossRemainTime.color = Color.gray;
					_needPhysical.color = Color.gray;
					_playAgainButton.IsEnabled = false;
				}
			});
		}
	}

	/// <summary>
	/// Greys the cost along with disabling both buttons; EnableCompleteButtons reverses all three.
	/// </summary>
	public void DisableCompleteButtons()
	{
		_quitButton.IsEnabled = false;
		_playAgainButton.IsEnabled = false;
		_needPhysical.color = Color.gray;
	}

	public void EnableCompleteButtons()
	{
		_quitButton.IsEnabled = true;
		_playAgainButton.IsEnabled = true;
		_needPhysical.color = Color.white;
	}

	/// <summary>
	/// Also hides the bonus balloon and boss timer that ShowCompleteButtons may have shown.
	/// </summary>
	private void HideCompleteButtions()
	{
		_quitButton.gameObject.SetActive(false);
		_playAgainButton.gameObject.SetActive(false);
		_bonusBalloon.Hide();
		_bossRemainTime.Hide();
	}

	private void OnTapPlayAgain()
	{
		// Not cleared after the call, so each tap calls the handler again.
		if (_onPlayAgain != null)
		{
			_onPlayAgain();
		}
	}

	private void OnTapQuit()
	{
		if (_onQuitGame != null)
		{
			_onQuitGame();
            // Cleared after use, so quit fires once per SetupCompleteButtons even with repeated
            // taps or Escape presses.
            _onQuitGame = null;
		}
	}

}
