/*
 * Lets the player give roulette-drawn experience to one game item when the avatar stops here.
 * OnStop builds display clones of the items that can gain experience, with this practice's gains
 * added. If any clone is below its maximum, it hides the UI, plays a first-time talk if one is
 * pending, and opens the item list; otherwise a disabled talk plays and the stop ends. Choosing an
 * item sets up the UsedUpAnimation roulette, a button press spins it, and the drawn number is
 * capped and stored in the practice state. After the description, a closing talk may play, the UI
 * returns and _onStopFinished runs.
 */
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>道具経験値を上昇マス</summary>
public class GameItemExperiencePointSquare : RuntimeSquareBase {

	//----FIELD----------------------------------
	private UserGameItemLargeData _selectedUserGameItem;
	/// <summary>
	/// Roulette experience values from the square data, read in SetUp.
	/// </summary>
	private GameItemExperiencePointSquareAttrsData	_attrs;
	private UsedUpAnimation _usedUpAnimation;

	//Roulette表示用のUserItem
	private	List<UserGameItemLargeData> _cloneUserGameItems;

	/// <summary>
	/// Passed to ShowFooterUI when the footer returns; it is cleared when the item reaches its
	/// maximum and the completed talk plays.
	/// </summary>
	private bool _showDefaultAvatar;

	/// <summary>小広場の中央に移動させる</summary>
	private static readonly Vector3 _offset	= new Vector3(0.0f, 120.0f, 0.0f);

	[SerializeField]
	private SpriteTimeSpanAnimation[] _spriteTimeSpanAnimation;  //プレハブに再生させるものを手動で登録する

	//----PROPERTY----------------------------------
	public override bool					ignoreCameraFix {
		get {
			return true;
		}
	}

	/// <summary>
	/// When stopped, the camera is raised by _offset (120 units on y) above the base position.
	/// </summary>
	public override Vector3					GetCameraPosition(bool isStop) {
		Vector3	pos	= base.GetCameraPosition(isStop);
		if (isStop) {
			pos	+= _offset;
		}
		return pos;
	}

	//----METHOD------------------------------------

	public override void SetUp(PracticeController practiceController, int index, SquareBase square, SquareData squareData, System.Action onPassFinished, System.Action onStopFinished) {
		base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);
		_attrs	= squareData.GetTypedAttrs<GameItemExperiencePointSquareAttrsData>();
	}

	public override void PrepareStop() {
		SetSolidWidgetsDisplay(false);
	}

	public override void OnStop() {
		PrepareStop();

		_practiceController.StayAvatar();

		var practiceState = PracticeServiceGenerated.New().GetState();

		_showDefaultAvatar	= true;

		//選択中の経験値表示用でなければ練習進行不可
		_selectedUserGameItem	= null;

		var gameItems = MyUserData.Instance.userGameItems;
		_cloneUserGameItems	= new List<UserGameItemLargeData> ();

		// The flag turns true as soon as any eligible item is still below its maximum experience,
		// and only then is the item list shown.
		bool isAllUserGameItemsMaxExperienced	= false;
		for (int i = 0; i < gameItems.Count; ++ i) {
			var gameItem	= gameItems[i];
			if (gameItem.gameItem.canGetExperienceItem == false) {
				continue;
			}

			// Clones hold the stored experience plus this practice's gains, so the list shows
			// current totals while the user's items stay unchanged.
			var clone			= gameItem.Clone();
			//表示用に練習中に得た経験値をだす
			clone.experiencePoint	+= practiceState.GetGameItemGotExperience(clone.id);
			_cloneUserGameItems.Add(clone);

			//経験値が最大に達したアイテムがなければ
			if (isAllUserGameItemsMaxExperienced == false && clone.isMaxExperiencePoint == false) {
				isAllUserGameItemsMaxExperienced	= true;
			}
		}

		if (isAllUserGameItemsMaxExperienced == true) {
			HideFooterAndSubHeader();

			// はじめての、アイグレーブ初回時
			if (practiceState.firstGameItemExpUpStory != null) {
				// On the first experience-up the "before" talk plays first, and the list opens 0.1
				// seconds after that talk closes.
				TalkScene.Open(
					practiceState.firstGameItemExpUpStory.gameItemExperienceBefore,
					() => {
						Invoke ("ShowGameItemList", 0.1f);
					},
					TalkBase.CompleteType.HideFukidashi,
					null,
					TalkSceneBase.CloseType.Auto,
					null,
					true,
					TalkSceneBase.Background.Carpenter
				);
			}
			else {
				Invoke ("ShowGameItemList", 0.1f);
			}
		}
		else {
			//経験値を渡すことができる道具がない場合は会話再生して終わり
			TalkPlay(
				practiceState.gameItemExperiencePointDisabledStory,
				() => {
					// When no item can take experience, the disabled talk plays and the stop
					// finishes after it.
					_practiceController.ShowDefaultTalker();
					_onStopFinished();
				},
				TalkBase.CompleteType.HideFukidashi,
				TalkSceneBase.Background.Carpenter
			);
		}
	}

	private void ShowGameItemList() {
		PracticeGameItemListWindow.Show (_cloneUserGameItems, OnPrepair, OnItemSelect);
	}


	/// <summary>道具が選択状態になった時、使用済みAPをセットアップ</summary>
	private void OnPrepair(UserGameItemLargeData userGameItem, Transform gameItemTransform) {
		// ToArray makes a copy, so ConvertToMaxArray changes only that copy and not the square's
		// data.
		var experiencePoints	= _attrs.experiencePoints.ToArray();

		var hasBand = PracticeServiceGenerated.New().GetState().HasTeamBand();
		if (hasBand) {
			ConvertToMaxArray(experiencePoints);
		}

		_usedUpAnimation = (UsedUpAnimation) _practiceController.gameItemExperiencePointAP.animation;
		_usedUpAnimation.Setup (experiencePoints, userGameItem, gameItemTransform, hasBand);
	}

	private void OnItemSelect(UserGameItemLargeData userGameItem) {
		// This is the user's own item, not the clone, so its experiencePoint leaves out this
		// practice's gains; OnSelectNumber adds those from the practice state.
		_selectedUserGameItem	= MyUserData.Instance.GetUserGameItem(userGameItem.id);
		Invoke ("ShowRoulette", 0.1f);
    }

    private void ShowRoulette() {
        _practiceController.ShowShield(10);
        _usedUpAnimation.Show(OnShowAnimationComplete, OnSelectNumber, OnAnimationComplete);
    }

    private void OnShowAnimationComplete()
    {
        _practiceController.rouletteButton.IsEnable = false;
        _practiceController.rouletteButton.Show(PracticeRouletteButton.ButtonType.GameItemExpUpRoulette, OnRouletteButtonPress, true);
    }

    private void OnRouletteButtonPress()
    {
        Vector3 buttonPosWorld = _practiceController.rouletteButton.transform.position;
        _practiceController.AutoPlayAirBrushEffect(buttonPosWorld);
        // Disabling and hiding the button means one press opens the roulette.
        _practiceController.rouletteButton.IsEnable = false;
        _practiceController.rouletteButton.Hide();
       _usedUpAnimation.Open();
    }

    /// <summary>ルーレットが止まったとき</summary>
    private void OnSelectNumber(int number) {
		long userGameItemId	= _selectedUserGameItem.id;

		var practiceState	= PracticeServiceGenerated.New ().GetState ();

		//経験値脳を振った時に表示用の経験値を足しておく
		int experiencePoint = _selectedUserGameItem.experiencePoint;
		int prevPoint		= experiencePoint + practiceState.GetGameItemGotExperience (userGameItemId);
		int maxPoint		= _selectedUserGameItem.gameItem.maxExperiencePoint;

		// The gain is cut to what fits under the maximum: stored 80 plus 10 gained gives prev 90;
		// with max 100 a roll of 15 would reach 105, so it becomes 10. An item already at its
		// maximum gets 0.
		if (prevPoint + number > maxPoint) {
			number			= maxPoint - prevPoint;
		}

		practiceState.AddGameItemGotExperience (userGameItemId, number);
		practiceState.gameItemExperienceUpTimes++;
		// The gain, the count and the resume data are saved before the description is built.
		practiceState.SaveResumeData ();

		int currentPoint		= experiencePoint + practiceState.GetGameItemGotExperience (userGameItemId);   //加算後
		// A normal or an active skill id marks the item as having a skill for the description.
		var hasSkill			= (_selectedUserGameItem.normalSkillId != null) || (_selectedUserGameItem.activeSkillId != null);
		_usedUpAnimation.SetupDescription (prevPoint, currentPoint, maxPoint, hasSkill);

		StartCoroutine (CoWaitDescription ());
    }

	private IEnumerator CoWaitDescription() {
		yield return new WaitForSeconds (1.0f);
		_usedUpAnimation.HideRoulette();
		yield return new WaitForSeconds (0.1f);
		_usedUpAnimation.ShowDescription ();	
	}

    /// <summary>GameItemExperiencePointアニメーションイベント</summary>
    private void OnAnimationComplete() {
        //アニメーション終了
        _usedUpAnimation.Release();
        _practiceController.gameItemExperiencePointAP.DestroyAnimation();
        _practiceController.HideShield();

		var practiceState = PracticeServiceGenerated.New().GetState();
		// The first-time "after" talk replaces the completed talk; clearing
		// firstGameItemExpUpStory in its callback keeps later stops from playing either first-time
		// talk.
		if (practiceState.firstGameItemExpUpStory != null) {
			TalkScene.Open (
				practiceState.firstGameItemExpUpStory.gameItemExperienceAfter,
				() => {
					practiceState.firstGameItemExpUpStory = null;
					StopComplete ();
				},
				TalkBase.CompleteType.HideFukidashi,
				null,
				TalkSceneBase.CloseType.Auto,
				null,
				true,
				TalkSceneBase.Background.Carpenter
			);
		}
		else {
			int gotPoint		= _selectedUserGameItem.experiencePoint;
			int currentPoint	= gotPoint + practiceState.GetGameItemGotExperience (_selectedUserGameItem.id);   //加算後
			int maxPoint		= _selectedUserGameItem.gameItem.maxExperiencePoint;

			// At or above the maximum, the completed talk plays and the footer later returns
			// without the default avatar.
			if (currentPoint >= maxPoint) {
				TalkPlay (practiceState.gameItemExperiencePointCompletedStory, null, TalkBase.CompleteType.None, TalkSceneBase.Background.Carpenter);
				_showDefaultAvatar	= false;
			}

			StopComplete ();
		}
	}

	private void StopComplete() {
		//アニメーション終了後SubHeaderを表示させる
		Invoke ("ShowFooterAndSubHeader", 0.4f);

		// The UI restore is scheduled 0.4 seconds ahead, before _onStopFinished runs.
		_onStopFinished ();
	}

	private void HideFooterAndSubHeader() {
		_practiceController.HideSubHeader ();
		_practiceController.HideFooterUI ();
	}

    private void ShowFooterAndSubHeader() {
		_practiceController.ShowSubHeader ();
		_practiceController.ShowFooterUI (_showDefaultAvatar);
    }


	public override void OnLeave() {
		base.OnLeave ();
		SetSolidWidgetsDisplay(true);
	}

	public override void SwitchAnimationState(bool isActivate) {
		base.SwitchAnimationState(isActivate);

		// Each sprite animation registered on the prefab is switched on or off with the square.
		if (_spriteTimeSpanAnimation != null) {
			foreach (var spriteTimeSpanAnimation in _spriteTimeSpanAnimation) {
				spriteTimeSpanAnimation.enabled	= isActivate;
			}
		}
	}
}
