/*
 * Runs the screen where the main player sets a wish for a batting number and a fielding position,
 * or asks to sit on the bench. InitAsync loads the current wish from the service and shows either
 * the summary view or the bench view. StartScene then binds the character speech bar, which
 * UpdateStatus fills with a caption and a line for each step. A change walks from the summary to
 * the batting number choice, then the position choice, then a confirm dialog and the submit. Views
 * move with SlideChangeView, and each forward step pushes one undo action on _backActionStack so
 * the navigation back button retraces the steps. A successful submit animates the summary with the
 * server's answer and empties that stack.
 */
using System.Collections.Generic;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Service;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using WishPosition = Obtero.Const.WishPosition;

public class OrderWishScene : SceneRoot {

	// Maintenance Data.
	delegate void OnBackChoiceAction();
	/// <summary>
	/// Holds undo actions, one for each forward step still open. OnGlobalNaviBack pops and runs the
	/// top one, and back leaves the scene only when the stack is empty. Example: summary, then
	/// batting number, then position leaves two entries; two backs return to the summary and a
	/// third leaves.
	/// </summary>
	Stack<OnBackChoiceAction> _backActionStack = new Stack<OnBackChoiceAction>();
	/// <summary>
	/// Holds the speech line and bar caption shown for one step; Init fills one entry per
	/// StatusIndex member.
	/// </summary>
	struct StatusData {
		public string  characterSerif;
		public string  caption;
	}
	/// <summary>
	/// Lists the steps of the flow; each value indexes _statusDataList, so the list length follows
	/// the member count.
	/// </summary>
	enum StatusIndex {
		Summary,
		BattingNumberChoice,
		PositionChoice,
		Submit,
	};

	[SerializeField]
	OrderWishSummaryView      _summaryView;
	[SerializeField]
	GameObject                _summaryBenchView;
	[SerializeField]
	OrderWishPositionChoiceViewPitcher _pitcherChoiceView;
	[SerializeField]
	OrderWishPositionChoiceViewFielder _fielderChoiceView;
	[SerializeField]
	OrderWishBattingNumberChoiceView _battingNumberChoiceView;
	CharacterSerifScene        _characterSerif;
	/// <summary>
	/// Init sets this to the pitcher or the fielder choice view, by the player's position type.
	/// </summary>
	OrderWishPositionChoiceViewBase _positionChoiceView;
	[SerializeField]
	CharacterSerifScene.Param  _characterSerifParam;
	[SerializeField]
	BarWithTitle.Param         _barWithTitleParam;
	[SerializeField]
	UISprite                   _playerFaceIcon;
	[SerializeField]
	UILabel                    _playerName;

	StatusData[]               _statusDataList;
	PlayerLargeData            _currentPlayer;
	int                        _currentLeagueId;

	/// <summary>
	/// Holds the wish as last returned by the service, from the status load or a submit. The
	/// summary shows this value, not _newOrderWishData.
	/// </summary>
	OrderWishData              _currentOrderWishData;
	/// <summary>
	/// Builds the draft across the steps. The batting number is stored when it is chosen and the
	/// position only on the confirm dialog's Yes; SubmitWish then sends both.
	/// </summary>
	OrderWishData              _newOrderWishData = new OrderWishData();

	// Scene Implement.

	public override BgmId bgmId {
		get { return BgmId.Common; }
	}

	public override void Awake()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		// The scene file wired the wish change and bench taps, and each view carried a SlideObject.
		string[] taps = { "_wishChangeButton", "OnTapWishChange", "_wishBenchButton", "OnTapWishBench", "_cancelWishBenchButton", "OnTapCancelWishBench" };
		// Button names and handler names come in pairs, so the loop steps by two. Indices 0 and 2
		// (change and bench) go under the summary view, and index 4 (cancel bench) goes under the
		// bench view.
		for (int i = 0; i < taps.Length; i += 2) {
			GameObject button = new GameObject(taps[i]); button.transform.parent = (i < 4 ? _summaryView.gameObject : _summaryBenchView).transform;
			// Each button sends its handler name as a message to this scene's object.
			UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = taps[i + 1];
		}
		// SlideChangeView looks up a SlideObject on every view it moves, so all five views get one
		// here, before any slide.
		foreach (GameObject view in new GameObject[] { _summaryView.gameObject, _summaryBenchView, _battingNumberChoiceView.gameObject, _pitcherChoiceView.gameObject, _fielderChoiceView.gameObject }) {
			view.AddComponent<SlideObject>();
		}
		base.Awake();
		// as the scene file wired: the help button
		WireTaps("OnTapHelp");
	}

	public override string GetHeader() {
		return Localization.instance.Get("header_order_wish");
	}

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab() {
		return CommonScene.NaviTab.Town;
	}

	public override void Init() {
		base.Init();

		// 雛形設定.

		_currentPlayer   = MyUserData.Instance.mainPlayer;
		_currentLeagueId = MyUserData.Instance.league.id;

		// 雛形準備.

		{
			var assetInfo = AssetInfo.GetActivityListIconAssetInfo();
			// The face icon sprite loads asynchronously and is made pixel-perfect only once
			// loading completes.
			_playerFaceIcon.Show (assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(_currentPlayer.avatarId)).OnCompleted ((op) => {
				_playerFaceIcon.MakePixelPerfect();
			});
			_playerName.text = _currentPlayer.name;
		}

		// データ用意.

		_statusDataList = new StatusData[System.Enum.GetNames(typeof(StatusIndex)).Length];
		_statusDataList[(int)StatusIndex.Summary] = new StatusData {
			characterSerif = Localization.instance.Get ("order_wish_serif_summary"),
			caption        = Localization.instance.Get ("order_wish_caption_summary"),
		};

		// 打順取得.
		_battingNumberChoiceView.Setup(OnChoiceBattingNumber, _currentLeagueId, _currentPlayer.fieldingPositionType, _currentPlayer.GetLeagueSyncAbility ());
		_statusDataList[(int)StatusIndex.BattingNumberChoice] = new StatusData {
			characterSerif = Localization.instance.Get ("order_wish_serif_batting_number_choice"),
			caption        = Localization.instance.Get ("order_wish_caption_batting_number_choice"),
		};

		// 守備位置入力.
		FieldingPositionType positionType = (FieldingPositionType)_currentPlayer.positionType;
		// Only a pitcher gets the pitcher view and its texts; every other position type shares the
		// fielder view.
		if (FieldingPositionType.Pitcher == positionType) {
			_positionChoiceView = _pitcherChoiceView;
			_statusDataList[(int)StatusIndex.PositionChoice] = new StatusData {
				characterSerif = Localization.instance.Get ("order_wish_serif_position_choice_pitcher"),
				caption        = Localization.instance.Get ("order_wish_caption_position_choice_pitcher"),
			};
		} else {
			_positionChoiceView = _fielderChoiceView;
			_statusDataList[(int)StatusIndex.PositionChoice] = new StatusData {
				characterSerif = Localization.instance.Get ("order_wish_serif_position_choice_fielder"),
				caption        = Localization.instance.Get ("order_wish_caption_position_choice_fielder"),
			};
		}
		// Both choice views report back through callbacks: position picks go to OnChoicePosition,
		// batting number picks to OnChoiceBattingNumber.
		_positionChoiceView.Setup(OnChoicePosition);

		// The submitted step reuses the summary caption but has its own speech line.
		_statusDataList[(int)StatusIndex.Submit] = new StatusData {
			characterSerif = Localization.instance.Get ("order_wish_serif_submit"),
			caption        = Localization.instance.Get ("order_wish_caption_summary"),
		};

		TutorialManager.Explanation explanation = TutorialManager.Explanation.OrderWish;
		bool isExplanationRead = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(explanation);
		// The explanation board opens on entry until the tutorial manager records it as read.
		if (!isExplanationRead)
		{
			ExplanationBoardScene.Open(explanation);
		}
    }

	public override void InitAsync(System.Action onComplete) {
		// base.InitAsync, which receives onComplete, runs in both callbacks, so the scene load
		// goes on even when the status request fails. On failure the views and
		// _currentOrderWishData are left unset.
		OrderWishServiceGenerated.New().Status(
			delegate(OrderWishData orderWishData) {
				_currentOrderWishData = orderWishData;

				// A bench wish shows the bench view in place of the summary. Both choice views
				// start hidden and appear only through SlideChangeView.
				bool orderWishBench = orderWishData.IsWishBench();
				_summaryView.SetWish(MasterDataManager.GetBattingNumberCondition(_currentLeagueId, orderWishData.battingNumber), orderWishData.position);
				_summaryView.gameObject.SetActive(!orderWishBench);
				_summaryBenchView.SetActive(orderWishBench);
				_battingNumberChoiceView.gameObject.SetActive(false);
				_pitcherChoiceView.gameObject.SetActive(false);
				_fielderChoiceView.gameObject.SetActive(false);

				base.InitAsync(onComplete);
			},
			delegate(Metadata metadata) {
				base.InitAsync(onComplete);
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			}
		);
	}

	public override void StartScene() {
		base.StartScene();
		_characterSerif = Beltelio.Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
		_characterSerif.Setup(_characterSerifParam, _barWithTitleParam);

		// Starts at the Summary step even when the bench view is showing.
		UpdateStatus(StatusIndex.Summary);
	}

	public override void Format() {
		_characterSerif = null;
		base.Format();
	}

	void UpdateStatus(StatusIndex index) {
		// _characterSerif is null before StartScene and after Format, and in those states step
		// changes skip the speech bar.
		if (_characterSerif != null) {
			StatusData data = _statusDataList [(int)index];
			_characterSerif.UpdateTitle(data.caption);
			_characterSerif.Appear(data.characterSerif);
		}
	}

	// Tap.

	void OnTapWishChange() {
		ShowChoiceBattingNumber();
	}

	void ShowChoiceBattingNumber() {
		UpdateStatus(StatusIndex.BattingNumberChoice);
		SlideChangeView(_summaryView.gameObject, _battingNumberChoiceView.gameObject, SlideObject.SlideDirection.Left);
		// ResetView runs on each forward entry; going back from this view does not reset it.
		_battingNumberChoiceView.ResetView();

		// Back from the batting number view returns to the summary.
		_backActionStack.Push(ShowChoiceBattingNumberBack);
	}

	void ShowChoiceBattingNumberBack() {
		// 下軸点リセットはしない.
		UpdateStatus(StatusIndex.Summary);
		// Unlike ShowChoicePositionBack, no completion action is passed, so the batting number
		// view keeps its state while hidden.
		SlideChangeView(_battingNumberChoiceView.gameObject, _summaryView.gameObject, SlideObject.SlideDirection.Right, null);
	}

	/// <summary>
	/// SlideChangeView runs this callback after the outgoing view has slid out and been hidden.
	/// </summary>
	delegate void OnCompleteSlideChangeView();

	/// <summary>
	/// Checks a picked batting number against its conditions before storing it. Any failure shows a
	/// dialog listing every condition, met or not, resets the choice and stops there, so the step
	/// does not change and no back entry is pushed. A null choice skips all checks and is stored as
	/// it is.
	/// </summary>
	void OnChoiceBattingNumber(BattingNumberConditionData data) {
		// 打順違反ならダイアログ表示.
		if (data != null) {
			// 違反メッセージ教える.
			List<string> lines = new List<string>();
			bool isOk = true;
			AbilityEntity playerAbility = _currentPlayer.GetLeagueSyncAbility();
			// These are the ability types that count for the player's fielding position; a
			// condition on any other type counts as failed and is shown masked.
			List<AbilityType> abilityTypeList = new List<AbilityType>(_currentPlayer.fieldingPositionType.GetAbilityTypeList());
			foreach (BattingNumberConditionData.AbilityConditionData condition in data.GetAbilityConditions(playerAbility)) {
				if (abilityTypeList.Contains (condition.abilityType)) {
					if (!condition.IsConditionOk()) {
						isOk = false;
						// The shortfall shown is minValue - targetValue; for example, 60 and 52
						// give 8.
						lines.Add(string.Format(Localization.instance.Get("order_wish_batting_number_error_note_ability_condition_error"),
							condition.abilityType.SpacingLabel(),
							condition.minValue,
							condition.minValue - condition.targetValue));
					} else {
						// Met conditions are listed too, so the note shows the full set of
						// requirements.
						lines.Add(string.Format(Localization.instance.Get("order_wish_batting_number_error_note_ability_condition"),
							condition.abilityType.SpacingLabel(),
							condition.minValue));
					}
				} else {
					isOk = false;
					lines.Add(string.Format(Localization.instance.Get("order_wish_batting_number_error_note_ability_condition_mask"),
						condition.abilityType.SpacingLabel(),
						condition.minValue));
				}
			}

			FieldingPositionType positionType = data.GetPositionType ();
			// None means the batting number sets no position rule; otherwise it must equal the
			// player's fielding position.
			if (FieldingPositionType.None != positionType) {
				if (positionType == _currentPlayer.fieldingPositionType) {
					lines.Add(string.Format(Localization.instance.Get("order_wish_batting_number_error_note_position_condition"),
						positionType.GetName ()));
				} else {
					isOk = false;
					lines.Add(string.Format(Localization.instance.Get("order_wish_batting_number_error_note_position_condition_error"),
						positionType.GetName (),
						_currentPlayer.fieldingPositionType.GetName ()));
				}
			}

			if (!isOk) {
				string message = string.Format(Localization.instance.Get("order_wish_batting_number_error_message"),
					data.GetBattingNumberName());

				// All lines are joined with newlines into the dialog's note text.
				string messageNote = string.Format(Localization.instance.Get ("order_wish_batting_number_error_note"),
					string.Join ("\n", lines.ToArray ()));

				DialogWindow.Open(Localization.instance.Get("order_wish_batting_number_error_title"),
					message,
					new Button.ButtonParams(
						Button.CommonButtonSpriteName.Ok,
						delegate {
							// OK clears the picked batting number so the user can choose again.
							_battingNumberChoiceView.ResetChoice();
						},
						SeId.Button),
					null,
					null,
					true,
					messageNote);

				return;
			}
		}

		// Only a passing or null choice reaches this point.
		_newOrderWishData.SetBattingNumber(data);
		ShowChoicePosition ();
	}

	void ShowChoicePosition() {
		UpdateStatus(StatusIndex.PositionChoice);
		SlideChangeView(_battingNumberChoiceView.gameObject, _positionChoiceView.gameObject, SlideObject.SlideDirection.Left);

		// Back from the position view returns to the batting number choice.
		_backActionStack.Push(ShowChoicePositionBack);
	}

	void ShowChoicePositionBack() {
		UpdateStatus(StatusIndex.BattingNumberChoice);
		SlideChangeView(_positionChoiceView.gameObject, _battingNumberChoiceView.gameObject, SlideObject.SlideDirection.Right,
			delegate {
				// Once the view has slid back, the old pick is cleared, but _newOrderWishData
				// still holds it until the next pick overwrites it.
				_battingNumberChoiceView.ResetChoice();
			}
		);
	}

	void OnChoicePosition(WishPosition position) {
		string message = string.Format(Localization.instance.Get ("order_wish_change_confirm_message"),
			_currentPlayer.name);

		DialogWindow.Open (Localization.instance.Get ("order_wish_change_confirm_title"),
			message,
			new Button.ButtonParams (
				Button.CommonButtonSpriteName.No,
				delegate {
					// No leaves the draft untouched and only clears the position pick, keeping the
					// user on this view.
					_positionChoiceView.ResetChoice();
				},
				SeId.Cancel,
				false),
			new Button.ButtonParams (
				Button.CommonButtonSpriteName.Yes,
				delegate {
					// The position enters the draft only on Yes, just before sending.
					_newOrderWishData.position = position;
					SubmitWish ();
				},
				SeId.OK,
				true), 
			null,
			true,
			Localization.instance.Get("order_wish_change_confirm_note"));
	}

	void SubmitWish() {

		// On failure only the error handler runs, so the position view stays on screen and the
		// back stack is kept.
		OrderWishServiceGenerated.New().Submit(_newOrderWishData.position, _newOrderWishData.battingNumber,
			delegate(OrderWishData orderWishData) {
				// The server's returned wish, not the draft, becomes current and feeds the
				// summary.
				_currentOrderWishData = orderWishData;
				CompleteSubmitWish ();
			},
			delegate(Metadata metadata) {
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			}
		);
	}

	void CompleteSubmitWish() {

		// The summary cells play their flip to the returned wish while the position view slides
		// out to the right.
		_summaryView.UpdateWish (
			MasterDataManager.GetBattingNumberCondition(_currentLeagueId, _currentOrderWishData.battingNumber), 
			_currentOrderWishData.position);

		UpdateStatus(StatusIndex.Submit);
		SlideChangeView(_positionChoiceView.gameObject, _summaryView.gameObject, SlideObject.SlideDirection.Right, null);

		// 途中で戻ったりするしなくなった.
		_backActionStack.Clear();
	}

	// Wish Bench

	void OnTapWishBench() {
		// No has no action; only Yes sends the bench request.
		DialogWindow.Open(
			Localization.instance.Get ("order_wish_bench_confirm_title"),
			Localization.instance.Get ("order_wish_bench_confirm_message"),
			new Button.ButtonParams (Button.CommonButtonSpriteName.No, null, SeId.Cancel, false), 
			new Button.ButtonParams (Button.CommonButtonSpriteName.Yes, delegate {
				ChangeWishBench(true);
			} , SeId.OK, true),
			null,
			true,
			Localization.instance.Get("order_wish_bench_confirm_note"));
	}

	void OnTapCancelWishBench() {
		// Leaving the bench sends its request without a confirmation dialog.
		ChangeWishBench(false);
	}

	void ChangeWishBench(bool wishBench) {
		// The request carries no flag, so the returned status is compared with the wanted state.
		// Views slide only when the two match; a mismatch just logs and leaves the screen as it
		// was. The back stack is not touched either way.
		BenchWishServiceGenerated.New ().Submit (delegate(PlayerBenchWishData benchWishData) {
			if ((benchWishData.status == PlayerBenchWishData.Status.Enabled) == wishBench) {
				if (wishBench) {
					UpdateStatus(StatusIndex.Submit);
					// Entering the bench uses the Submit step's speech line.
					SlideChangeView(_summaryView.gameObject, _summaryBenchView, SlideObject.SlideDirection.Right);
				} else {
					UpdateStatus(StatusIndex.Summary);
					SlideChangeView(_summaryBenchView, _summaryView.gameObject, SlideObject.SlideDirection.Left);
				
				}
			} else {
				Debug.LogError ("benchWishData.Status:" + benchWishData.status + ", wishBench:" + wishBench);
			}
		}, delegate(Metadata obj) {
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(obj);
		});
	}

	// Help.

	void OnTapHelp() {
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutRoomofdirectorposition, true);
	}


	// State.

	void SlideChangeView(GameObject fromView, GameObject toView, SlideObject.SlideDirection direction, OnCompleteSlideChangeView onComplete = null) {
		SlideObject.Ready (direction);
		// toView is made active before its slide-in starts.
		toView.SetActive (true);
		toView.GetComponent<SlideObject> ().SlideIn (null);
		// fromView is hidden only after its slide-out ends, and onComplete runs after that, so
		// completion work sees the old view already hidden.
		fromView.GetComponent<SlideObject> ().SlideOut (() => {
			fromView.SetActive (false);
			if (onComplete != null) {
				onComplete.Invoke ();
			}
		});
	}

	public override void OnGlobalNaviBack() {
		// Pops and runs the newest undo step. An empty stack means the flow is at its start, so
		// back leaves the scene.
		if (0 < _backActionStack.Count) {
			OnBackChoiceAction action = _backActionStack.Pop();
			action.Invoke();
		} else {
			Beltelio.Singleton<SceneManager>.Instance.BackScene ();
		}
	}
}
