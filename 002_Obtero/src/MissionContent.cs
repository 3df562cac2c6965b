/*
 * Drives a mission panel through named states, each bundling a data setter, a before step, an
 * animation clip and an after step, which SetState runs in that order before calling the caller
 * back. The states show a mission, receive its award (single or bulk, with bulk icons paged by
 * MissionBulkAwardIconManager), show the neighbour's experience gain, and hide again. The
 * neighbour character speaks story lines through TalkNext. Taps go back to the caller through the
 * callbacks given to SetState. A skip shield, gated by a game-function flag, lets a tap
 * fast-forward speech, the level animation and the running clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Logic;

// The panel carried its Animation (its clips), as the scene file held it.
[RequireComponent(typeof(BoxCollider), typeof(Animation))]
public class MissionContent : TalkBase
{
	/// <summary>
	/// Stays true while a line is still being spoken, so the receive buttons stay locked until the
	/// speak callback clears _isSpeaking.
	/// </summary>
	public override bool isTalking
	{
		get { return base.isTalking || _isSpeaking; }
		protected set { base.isTalking = value; }
	}

	/// <summary>
	/// True during CoTalkPlay's 0.2 s pause while the neighbour appears; receive taps are ignored
	/// during that time.
	/// </summary>
	public bool isPrepair
	{
		get { return _isPrepair; }
		protected set { _isPrepair = value; }
	}

	public MissionInfoData missionInfoData { get { return _missionInfoData; } }

	public delegate void SetData(MissionInfoData data);
	public delegate void OnTapToNext(MissionInfoData inProgressData);
	public delegate void OnTapReceive(MissionInfoData inProgressData, bool isBulk);
	public delegate void OnFinishAwardSequence();
	public delegate void OnFinishSetState();
	private delegate void OnFinishAnimation();
	private delegate void OnFinishWait();

	public enum State
	{
		ShowContent,
		HideContent,
		HideCumulateContent,
		ShowCompletedContent,
		ShowCumulateCompletedContent,
		ShowAward,
		HideAward,
		ShowNeighborExp,
		HideNeighborExp,
	}

	[SerializeField] private TalkCharacter _neighbor;
	[SerializeField] private MissionInformation _missionInformation;
	[SerializeField] private ShirinkWidthLabel _buttonLabel;
	[SerializeField] private NeighborLevel _neighborLevel;
	[SerializeField] private ItemIcon _awardItem;
	[SerializeField] private UILabel _awardItemName;
	[SerializeField] private GameObject _tapToBack;
	[SerializeField] private GameObject _skipShield;
	[SerializeField] private List<ButtonEffect> _buttons;
	[Header("For MissionBulkAwardManager")]
	[SerializeField] private Transform _bulkAwardIconParent;

	/// <summary>
	/// A pool of twenty icons, built on the first bulk award and reused for every later one.
	/// </summary>
	private ItemIcon[] _bulkAwardIcons;
	private MissionBulkAwardIconManager _bulkAwardIconManager;

	/// <summary>
	/// The mission currently shown; set by the show-content states and read by talk, taps and the
	/// experience state.
	/// </summary>
	private MissionInfoData _missionInfoData;
	/// <summary>
	/// The mission whose award is being received; set only by the ShowAward state and later read by
	/// the experience state.
	/// </summary>
	private MissionInfoData _completedMissionInfoData;
	private OnTapToNext _onTapNext;
	private OnTapReceive _onTapReceive;
	private Dictionary<State, MissionContentState> _missionContentStateList;

	private bool _isPrepair;
	private bool _isSpeaking;
	private bool _isAwardShowing;
	/// <summary>
	/// Set by a skip tap and consumed by CoPlayAnimation, which jumps the running clip to its end
	/// and clears the flag.
	/// </summary>
	private bool _isSkipState;
	/// <summary>
	/// One-shot permission for a skip tap. States turn it on when they start; a skip tap or the end
	/// of the show-content steps turns it off.
	/// </summary>
	private bool _isEnableSkip;
	/// <summary>
	/// Records which receive button was tapped; it picks the award clip, the icon paging and the
	/// level setup mode.
	/// </summary>
	private bool _isBulk;

	/// <summary>
	/// Bubble position for the content states: (0, 600) + (180, 0) gives (180, 600, 0). The
	/// experience state's bubble sits at (180, 570, 0).
	/// </summary>
	private static readonly Vector3 _fukidashiContentPos = new Vector3(0f, 600f, 0f) + new Vector3(180, 0, 0);
	private static readonly Vector3 _fukidashiNeighborExpPos = new Vector3(0f, 570f, 0f) + new Vector3(180, 0, 0);

	/// <summary>
	/// One entry of the state table. SetState calls setData, runs the before task, plays
	/// animationName, then runs the after task.
	/// </summary>
	public class MissionContentState
	{
		public SetData setData { get; set; }
		public Task<int> beforeAnimationTask { get; set; }
		public Task<int> afterAnimationTask { get; set; }
		public string animationName { get; set; }
		public Vector3 fukidashiPosition { get; set; }
	}

	public override void Awake()
	{
		base.Awake();
		// The scene file's neighbour was the TalkCharacter prefab, with its speech bubble.
		TalkCharacter neighbor = Instantiate(Resources.Load<TalkCharacter>("TalkCharacter"), _neighbor.transform.parent); neighbor.name = _neighbor.name; Destroy(_neighbor.gameObject); _neighbor = neighbor;
		// The scene file wired the button under the button label, the award, the tap to go back and the bulk receive button.
		GameObject[] buttons = { _buttonLabel.gameObject, _awardItem.gameObject, _tapToBack };
		string[] handlers = { "OnTapReceiveButton", "OnTapAward", "OnTapToBack" };
		WireTaps(buttons, handlers);
		WireTaps("OnTapBulkReceiveButton");
	}

	/// <summary>
	/// Builds the table that SetState reads, so this must run before any SetState. It also starts
	/// with skipping off and the shield requested on.
	/// </summary>
	public override void Init()
	{
		base.Init();

		_missionContentStateList = new Dictionary<State, MissionContentState>();
		_missionContentStateList[State.ShowContent] = CreateShowContentState(false, "ShowContent");
		_missionContentStateList[State.ShowCompletedContent] = CreateShowContentState(true, "ShowCompletedContent");
		_missionContentStateList[State.ShowCumulateCompletedContent] = CreateShowContentState(true, "ShowCumulateCompletedContent");
		_missionContentStateList[State.HideContent] = CreateHideState("HideContent", true, _fukidashiContentPos);
		_missionContentStateList[State.HideCumulateContent] = CreateHideState("HideCumulateContent", true, _fukidashiContentPos);
		_missionContentStateList[State.ShowAward] = CreateShowAwardState();
		_missionContentStateList[State.HideAward] = CreateHideState("HideAward", false, _fukidashiContentPos);
		_missionContentStateList[State.ShowNeighborExp] = CreateShowNeighborExpState();
		_missionContentStateList[State.HideNeighborExp] = CreateHideState("HideNeighborExp", true, _fukidashiNeighborExpPos);

		_isSkipState = false;
		_isEnableSkip = false;
		SetSkipShieldActive(true);
	}

	/// <summary>
	/// A hide state leaves the mission data unchanged. With withCharacter, the neighbour hides
	/// alongside the clip; when the hide ends, the after task is stopped if the clip is done, or
	/// cleared if it is still playing.
	/// </summary>
	private MissionContentState CreateHideState(string animationName, bool withCharacter, Vector3 fukidashiPos)
	{
		var hideState = new MissionContentState();
		hideState.animationName = animationName;
		hideState.fukidashiPosition = fukidashiPos;
		hideState.setData = null;
		hideState.beforeAnimationTask = new Task<int>();
		hideState.beforeAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
		{
			if (withCharacter)
			{
				_neighbor.Hide(() =>
				{
					if (GetComponent<Animation>().isPlaying == false)
					{
						hideState.afterAnimationTask.Stop();
					}
					else
					{
						hideState.afterAnimationTask.Clear();
					}
				});
			}
			// Finishes at once, without waiting for the neighbour to hide, so the hide clip starts
			// immediately.
			callbacks.onFinish(Metadata.CreateSuccess());
		});
		hideState.afterAnimationTask = new Task<int>();
		if (withCharacter)
		{
			hideState.afterAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
			{
			});
		}
		return hideState;
	}

	private MissionContentState CreateShowContentState(bool isCompleted, string animationName)
	{
		var content = new MissionContentState();
		content.animationName = animationName;
		content.fukidashiPosition = _fukidashiContentPos;
		content.setData = (data) =>
		{
			_missionInfoData = data;
		};
		content.beforeAnimationTask = new Task<int>();
		content.beforeAnimationTask.Add( (Task<int>.Callbacks callbacks, int lastResult) =>
		{
			SetSkipShieldActive(true);
			_isEnableSkip = true;
			// The talk's end finishes this step, so the show clip plays only after the whole story
			// has been spoken.
			TalkPlay(_missionInfoData.GetMergedStoryData(), () =>
			{
				callbacks.onFinish(Metadata.CreateSuccess());
			});

			// A completed mission shows the localized receive label; otherwise the button shows
			// the mission's own link label.
			_buttonLabel.text = isCompleted ? Localization.instance.Get("mission_receive_award") : _missionInfoData.mission.missionContent.linkLabel;
			_missionInformation.SetUp(_missionInfoData);

			var award = _missionInfoData.GetFirstAwardItem();
			// The award icon and name keep their previous contents when the mission has no first
			// award.
			if (award != null)
			{
				_awardItem.SetData(award);
				_awardItemName.text = award.GetProductName();
			}

			StartCoroutine(CoTalkPlay());
		});
		content.afterAnimationTask = new Task<int>();
		content.afterAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
		{
			// Sets each button's stored original scale and its current scale to one.
			foreach(ButtonEffect button in _buttons)
			{
				button.originalScale = Vector3.one;
				button.transform.localScale = Vector3.one;
			}

			// Only the cumulative completed state opens the bulk receive help, and only until its
			// checkbox has been saved as ticked.
			if(animationName == "ShowCumulateCompletedContent")
			{
				OpenBulkMissionHelpWindow();
			}

			SetSkipShieldActive(true);
			_isEnableSkip = true;
			_missionInformation.StartSlideText();
			callbacks.onFinish(OnFinishShowContentAnimation());
		});

		return content;
	}

	private MissionContentState CreateShowAwardState()
	{
		var awardState = new MissionContentState();
		awardState.fukidashiPosition = _fukidashiContentPos;
		awardState.setData = (data) =>
		{
			_completedMissionInfoData = data;
			_serifList = data.story.storySerifs;
			_serifCount = 0;
		};
		awardState.beforeAnimationTask = new Task<int>();
		awardState.beforeAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
		{
			// The clip is chosen when this step runs. A bulk receive with more than one award
			// plays ShowBulkAward; a bulk receive with a single award still plays ShowAward.
			awardState.animationName = _isBulk && _completedMissionInfoData.missionAwards.Count > 1 ? "ShowBulkAward" : "ShowAward";
			callbacks.onFinish(Metadata.CreateSuccess());
		});
		awardState.afterAnimationTask = new Task<int>();
		awardState.afterAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
		{
			if(_isBulk)
			{
				if(_bulkAwardIcons == null)
				{
					// Twenty icons match the manager's page size; they are drawn at depth 25 and
					// stay hidden until a page shows them.
					_bulkAwardIcons = new ItemIcon[20];
					for (int i = 0; i < _bulkAwardIcons.Length; i++)
					{
						var icon = ItemIcon.CreateItemIconWithAmount();
						icon.transform.SetParent(_bulkAwardIconParent, false);
						icon.transform.localPosition = Vector3.zero;
						icon.transform.localScale = Vector3.one;
						icon.transform.localRotation = Quaternion.identity;
						icon.depth = 25;
						icon.gameObject.SetActive(false);
						_bulkAwardIcons[i] = icon;
					}
				}

				// Drops the manager left over from an earlier award, then shows the first page of
				// this one. Later pages come from taps in OnTapAward.
				if(_bulkAwardIconManager != null)
				{
					_bulkAwardIconManager.Dispose();
					_bulkAwardIconManager = null;
				}

				_bulkAwardIconManager = new MissionBulkAwardIconManager(_completedMissionInfoData.missionAwards, _bulkAwardIcons);
				_bulkAwardIconManager.ShowNextPage();
			}
		});
		return awardState;
	}

	private MissionContentState CreateShowNeighborExpState()
	{
		var expState = new MissionContentState();
		expState.animationName = "ShowNeighborExp";
		expState.fukidashiPosition = _fukidashiNeighborExpPos;
		expState.setData = null;
		expState.beforeAnimationTask = new Task<int>();
		expState.beforeAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
		{
			SetSkipShieldActive(true);
			_isEnableSkip = true;
			// Passes both missions and the bulk flag to the level display. Once setup ends, the
			// neighbour is placed at its speaking spot and shown, which finishes the step.
			_neighborLevel.Setup(_missionInfoData, _completedMissionInfoData, () =>
			{
				_neighbor.transform.localPosition = _neighbor.speakingPosition;
				_neighbor.Show(_missionInfoData.userNeighbor.neighbor.npcId, CharacterExpression.Normal);
				callbacks.onFinish(Metadata.CreateSuccess());
			}, _isBulk);
		});
		expState.afterAnimationTask = new Task<int>();
		expState.afterAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
		{
			// Pauses 0.5 s before the progress step when no skip is in effect.
			if(!_isSkipState)
			{
				StartCoroutine(CoWait(0.5f, () =>
				{
					callbacks.onFinish(Metadata.CreateSuccess());
				}));
			}
		});
		expState.afterAnimationTask.Add((Task<int>.Callbacks callbacks, int lastResult) =>
		{
			SetSkipShieldActive(true);
			_isEnableSkip = true;
			// After the progress shows, the completed mission's story plays. Only when it ends
			// does the tap-to-back area appear and the state finish.
			_neighborLevel.ShowProgress(() =>
			{
				TalkPlay(_completedMissionInfoData.GetMergedStoryData(), () =>
				{
					_tapToBack.SetActive(true);
					callbacks.onFinish(Metadata.CreateSuccess());
				});
				StartCoroutine(CoTalkPlay());
			});
		});

		return expState;
	}

	/// <summary>
	/// Stores this call's tap callbacks, replacing earlier ones, so passing null turns those taps
	/// off. Then it moves the bubble, applies the data, and chains before task, clip and after
	/// task, calling onFinishSetState last.
	/// </summary>
	public void SetState(MissionInfoData missionInfoData, State state, OnFinishSetState onFinishSetState = null, OnTapToNext onTapToNext = null, OnTapReceive onTapReceive = null)
	{
		_onTapNext = onTapToNext;
		_onTapReceive = onTapReceive;

		_neighbor._fukidashi.transform.localPosition = _missionContentStateList[state].fukidashiPosition;

		if (_missionContentStateList[state].setData != null)
		{
			_missionContentStateList[state].setData(missionInfoData);
		}
		if (_missionContentStateList[state].beforeAnimationTask != null)
		{
			_missionContentStateList[state].beforeAnimationTask.OnFinish(() =>
			{
				StartCoroutine(CoPlayAnimation(_missionContentStateList[state].animationName, () =>
				{
					if (_missionContentStateList[state].afterAnimationTask != null)
					{
						_missionContentStateList[state].afterAnimationTask.OnFinish(() =>
						{
							if (onFinishSetState != null)
							{
								onFinishSetState();
							}
						});
						_missionContentStateList[state].afterAnimationTask.Start();
					}
				}));
			});
			_missionContentStateList[state].beforeAnimationTask.Start();
		}
		else
		{
			// Without a before task the clip plays at once; without an after task the finish
			// callback runs straight after the clip.
			StartCoroutine(CoPlayAnimation(_missionContentStateList[state].animationName, () =>
			{
				if (_missionContentStateList[state].afterAnimationTask != null)
				{
					_missionContentStateList[state].afterAnimationTask.OnFinish(() =>
					{
						if (onFinishSetState != null)
						{
							onFinishSetState();
						}
					});
					_missionContentStateList[state].afterAnimationTask.Start();
				}
				else
				{
					if (onFinishSetState != null)
					{
						onFinishSetState();
					}
				}
			}));
		}
	}

	private IEnumerator CoTalkPlay()
	{
		isPrepair = true;

		_neighbor.transform.localPosition = _neighbor.speakingPosition;
		_neighbor.Show(_missionInfoData.userNeighbor.neighbor.npcId, CharacterExpression.Normal);
		// The 0.2 s pause lets the neighbour appear before the first line.
		yield return new WaitForSeconds(0.2f);

		isPrepair = false;
		isTalking = true;
		TalkNext();
	}

	public override void TalkNext()
	{
		if (isTalking == false)
		{
			return;
		}

		// A tap while text is still being typed completes that line instead of advancing; the next
		// tap moves on.
		if (_neighbor.isSpeaking)
		{
			_neighbor.CompleteSpeaking();
			return;
		}

		// Waits for the spoken line's callback before taking the next line.
		if (_isSpeaking == true)
		{
			return;
		}

		var currentData = GetNextSerif();
		if (currentData == null)
		{
			TalkComplete();
			return;
		}

		// The last line, when no completion type is set, ends the talk through Speak's callback.
		var isComplete = isLast && (_completeType == CompleteType.None);

		Speak(currentData, isComplete);

		if (isComplete == true)
		{
			isTalking = false;
		}
		else if (string.IsNullOrEmpty(currentData.serif))
		{
			TalkNext();
		}
	}

	private void Speak(StorySerifLargeData data, bool isComplete)
	{
		// Lines from the Cutie character type get a brown bubble; every other line gets a pink
		// one.
		var color = (data.characterType == CharacterType.Cutie) ? Fukidashi.FukidashiColor.Brown : Fukidashi.FukidashiColor.Pink;

		_isSpeaking = true;
		// The flag before the callback is false only for the last line when no completion type is
		// set.
		_neighbor.Speak(_missionInfoData.userNeighbor.neighbor.npcId, data.serif, data.characterName, data.expression, data.cheek, data.GetVoiceNumber(), ((isLast == false) || (_completeType != CompleteType.None)), () =>
		{
			if (isComplete == true)
			{
				TalkComplete();
			}
			_isSpeaking = false;
		}, color);
	}

	private void OpenBulkMissionHelpWindow()
	{
		// The window is skipped only when the stored value equals 1; a missing key or 0 shows it.
		if(PlayerPrefs.HasKey("kwt_mission_bulk_receive_help_checked"))
		{
			var isChecked = PlayerPrefs.GetInt("kwt_mission_bulk_receive_help_checked");
			if(isChecked == 1)
			{
				return;
			}
		}

		var param = new CheckBoxWindow.WindowParam(Localization.instance.Get("confirm"), Localization.instance.Get("mission_bulk_receive_help_window_message"), Localization.instance.Get("mission_bulk_receive_help_window_checkbox_message"), SaveBulkMissionHelpWindowCheck, null, new Button.ButtonParams(spriteName: "btn_txt_ok", playSound: SeId.OK), null);
		Singleton<SceneManager>.Instance.AddScene<CheckBoxWindow>(null, param, false);
	}

	private void SaveBulkMissionHelpWindowCheck(bool isChecked)
	{
		// Stores the checkbox state as 1 or 0 and writes the preferences out at once.
		var value = isChecked ? 1 : 0;
		PlayerPrefs.SetInt("kwt_mission_bulk_receive_help_checked", value);
		PlayerPrefs.Save();
	}

	private void OnTapReceiveButton()
	{
		// Ignored while the neighbour is appearing or any line is still being spoken.
		if (isPrepair || isTalking)
		{
			return;
		}

		_isBulk = false;
		TapReceive();
	}

	private void OnTapBulkReceiveButton()
	{
		if (isPrepair || isTalking)
		{
			return;
		}

		_isBulk = true;
		TapReceive();
	}

	private void OnTapAward()
	{
		if (_isAwardShowing)
		{
			return;
		}
		
		// Turning skip on before OnTapSkipShield makes this tap also fast-forward, as long as the
		// skip function is enabled.
		_isEnableSkip = true;

		OnTapSkipShield();

		if (!_isBulk)
		{
			TapToNext();
			return;
		}

		// Each later tap shows the next page. With 45 awards, two taps show pages two and three,
		// and a third tap moves on.
		if(_bulkAwardIconManager != null && _bulkAwardIconManager.hasNextPage)
		{
			_bulkAwardIconManager.ShowNextPage();
		}
		else
		{
			if(_bulkAwardIconManager != null)
			{
				_bulkAwardIconManager.Dispose();
				_bulkAwardIconManager = null;
			}

			TapToNext();
		}
	}

	private void OnTapToBack()
	{
		// Hidden again here; only the end of the experience state's talk shows it.
		_tapToBack.SetActive(false);
		TapToNext();
	}

	private void TapToNext()
	{
		// Passes the shown mission to the callback stored by the last SetState; without one,
		// nothing happens.
		if (_onTapNext != null)
		{
			_onTapNext(_missionInfoData);
		}
	}

	private void TapReceive()
	{
		if (_onTapReceive != null)
		{
			_onTapReceive(_missionInfoData, _isBulk);
		}
	}

	private IEnumerator CoPlayAnimation(string animationName, OnFinishAnimation callback = null)
	{
		// An empty name, or a clip the Animation component lacks, calls back at once with no
		// animation.
		if (string.IsNullOrEmpty(animationName) == true)
		{
			if (callback != null)
			{
				callback();
			}

			yield break;
		}

		var animation = GetComponent<Animation>();
		var clip = animation.GetClip(animationName);

		if (clip == null)
		{
			if (callback != null)
			{
				callback();
			}

			yield break;
		}
		
		animation.Play(animationName);
		// The one-frame wait lets isPlaying reflect the clip just started.
		yield return null;

		while (animation.isPlaying == true)
		{
			if (_isSkipState == true)
			{
				// A pending skip jumps the clip to its end and stops waiting.
				animation[animationName].time = clip.length;
				break;
			}
			yield return null;
		}

		// Cleared after every played clip, so one skip tap affects only the clip running at that
		// moment.
		_isSkipState = false;
		if (callback != null)
		{
			callback();
		}
	}

	private IEnumerator CoWait(float seconds, OnFinishWait callback)
	{
		// Without a callback, nothing waits.
		if (callback == null)
		{
			yield break;
		}

		yield return new WaitForSeconds(seconds);
		callback();
	}

	// アニメーションタイミング用--------------
	private void PlayGetAwardSE()
	{
		Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityLvlup);
	}

	private void PlayCompleteStampSE()
	{
		Singleton<SoundManager>.Instance.PlaySE(SeId.LoginBonus);
	}
	// ----------------------------------------

	public void OnTapSkipShield()
	{
		// Does nothing when the mission skip function is off.
		if(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Mission_Skip) == false)
		{
			return;
		}

		if (_isEnableSkip)
		{
			// Clears the permission first, so repeated taps do nothing until a state turns skip on
			// again. Then it completes or advances speech, skips the level animation and flags the
			// running clip.
			_isEnableSkip = false;
			SetSkipShieldActive(false);
			TalkNext();
			_neighborLevel.SkipAnimation();
			_isSkipState = true;
		}
	}

	private void SetSkipShieldActive(bool isActive)
	{
		// When the skip function is off, the shield is hidden whatever is asked.
		if(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Mission_Skip) == false)
		{
			if(_skipShield != null)
			{
				_skipShield.SetActive(false);
			}
		}
		else
		{
			if (_skipShield != null)
			{
				_skipShield.SetActive(isActive);
			}
		}
	}
	
	private Metadata OnFinishShowContentAnimation()
	{
		// Ends the skip window once the show-content clip and its after step are done.
		_isEnableSkip = false;
		SetSkipShieldActive(false);
		return Metadata.CreateSuccess();
	}

	private void SendEventLog(MissionInfoData missionData)
	{
		var missionAwards = missionData.missionAwards;
		for (var i = 0; i < missionAwards.Count; i++)
		{
			if(missionAwards[i].productType == ProductType.Coin)
			{
				var logParams = new string[]{"9", missionAwards[i].productNumber.ToString()};
				GalleTec.API.EventLog("GAME_COIN", logParams);
			}
			else if(missionAwards[i].productType == ProductType.Gold)
			{
				var logParams = new string[]{"9", missionAwards[i].productNumber.ToString(), string.Empty, "0"};
				GalleTec.API.EventLog("STORE_COIN", logParams);
			}
			else
			{
				var logParams = new string[]{"9", "0", missionAwards[i].productNumber.ToString()};
				GalleTec.API.EventLog("PURCHASE_ITEM", logParams);
			}
		}
	}
}
