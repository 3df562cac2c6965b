/*
 * Shows a facility square with the facility's image, level number and ability icon, and runs its
 * stop sequence when the avatar lands. OnStop takes one of two paths: a talk played alongside an
 * immediate experience gain, or a cut-in animation whose callbacks add the ability gauge and the
 * experience before the talk and the gauge animation. Both paths count pending completions in
 * _remainingTask, and CheckStopFinish calls _onStopFinished when that count reaches zero. The
 * gauge animation compares the level and gauge recorded before the gain with those after it.
 */
using UnityEngine;

public class FacilitySquare : AbilityGaugeSquareBase {

	//----FIELD---------------------------------------
	[SerializeField]
	private NumberImage _levelNumber;
	[SerializeField]
	private float _delayShowExpUpAnimation;

	/// <summary>canvasのプレハブを小広場にも設置必要があるので</summary>
	[SerializeField]
	private Animation _animation;
	private Obtero.Models.Data.UserFacilityLargeData	_userFacility;
	private Obtero.Models.Data.FacilityData				_facilityData;

	/// <summary>
	/// GetExpPoint records the level and gauge just before experience is added and the level just
	/// after it; the exp-up animation and the level-up delay compare these values.
	/// </summary>
	private float 	_oldExpGauge;
	private int		_oldLevel;
	private int		_newLevel;

	/// <summary>
	/// Callbacks still due before the stop can finish; OnStop sets it and CheckStopFinish counts it
	/// down.
	/// </summary>
	private int _remainingTask;
	
	//----METHOD--------------------------------------
	public override void SetUp(PracticeController practiceController, int index, SquareBase square, Obtero.Models.Data.SquareData squareData, System.Action onPassFinished, System.Action onStopFinished) {
		// as the prefab filled: its solid widget groups, each with its sprite (the facility's image second, its ability's icon third)
		if (_solidWidgetGroups.Length == 0) { _solidWidgetGroups = new UIWidgetGroup[3]; for (int i = 0; i < _solidWidgetGroups.Length; i++) { _solidWidgetGroups[i] = NGUITools.AddChild<UIWidgetGroup>(gameObject); _solidWidgetGroups[i].widgets = new UIWidget[] { NGUITools.AddChild<UISprite>(_solidWidgetGroups[i].gameObject) }; } }
		base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);

		Obtero.Models.Data.FacilitySquareAttrsData	attrs	= squareData.GetTypedAttrs<Obtero.Models.Data.FacilitySquareAttrsData>();
		
		_userFacility	= attrs.userFacility;
		_facilityData	= _userFacility.GetFacility();

		//Icon
		UISprite icon	= (UISprite)_solidWidgetGroups[2].widgets[0];
		icon.spriteName	= string.Format("square_obj_facility_icon_{0}", Obtero.ConstAbilityTypeExt.ToSnakeString(_facilityData.abilityType));

		SetLevelAndIcon();
	}

	public override void PrepareStop() {
		SetSolidWidgetsDisplay(false);
	}

	public override void OnStop() {
		PrepareStop();
		_practiceController.StayAvatar();

		Obtero.Models.Data.StoryData	story				= null;
		// When true, the talk and the experience gain run together, so two completions are
		// awaited; otherwise only the gauge animation's completion is counted, because OnComplete
		// plays its talk with no callback.
		bool							isMaxRankOrAbility	= IsMaxRankOrAbility(_facilityData.abilityType, out story);
		if (isMaxRankOrAbility) {
			//TalkとExpUpをParallelで実行
			_remainingTask	= 2;
			TalkPlay(story, CheckStopFinish);	//Expと同時に実行
			GetExpPoint();
			Obtero.Service.PracticeServiceGenerated.New().GetState().SaveResumeData();
			ShowExpUpAnimation();
		}
		else {
			_remainingTask		= 1;
			Transform	target	= _practiceController.GetAbilityMeter(_facilityData.abilityType).transform;
			// The cut-in gets OnShowResult, OnFireHit and OnComplete as callbacks, and the ability
			// meter's transform as its target.
			PracticeCutInScene.PlayFacilityAnimation(_practiceController, _userFacility, OnShowResult, OnFireHit, OnComplete, target);
		}
	}

	private void GetExpPoint() {
		Obtero.Models.State.PracticeState	practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();
		
		_oldLevel		= _userFacility.level;
		_oldExpGauge	= _userFacility.currentExperienceGauge;

		// The level is read again after the addition, so _newLevel is higher than _oldLevel when
		// the added points reach a higher level.
		_userFacility.gotExperiencePoint += practiceState.facilityExperiencePoint;
		_newLevel	= _userFacility.level;
	}

	private void OnShowResult(int point) {
		//ResultのEffect中に実行される
		Obtero.Models.State.PracticeState practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();

		practiceState.AddAbilityGauge(_facilityData.abilityType, point);
		GetExpPoint();
		practiceState.SaveResumeData();
	}

	private void OnComplete() {
		TalkPlay((TalkBase.TalkCompleteDelegate)null);
		ShowExpUpAnimation();
	}

	private void ShowExpUpAnimation() {
		// Level-ups are added to the gauge so a level change always counts as movement; for
		// example, old gauge 0.4 at level 3 becoming gauge 0.2 at level 4 gives 0.2 + 1 = 1.2,
		// which differs from 0.4.
		float	newExpGauge	= _userFacility.currentExperienceGauge + (_newLevel - _oldLevel);
		if (_oldExpGauge != newExpGauge) {
			// The gauge animation starts after _delayShowExpUpAnimation; with no change it is
			// skipped and the finish step runs at once.
			Invoke("ShowExpGaugeUpAnimation", _delayShowExpUpAnimation);
		} else {
			OnExpUpComplete();
		}
	}

	private void ShowExpGaugeUpAnimation() {
		float newExpGauge	= _userFacility.currentExperienceGauge + (_newLevel - _oldLevel);
		_practiceController.facilityExpUpAnimation.animation.Play(OnExpUpComplete, _userFacility, _oldExpGauge, newExpGauge, _oldLevel);
	}

	private void OnFireHit() {
		_practiceController.UpdateAbilityMeter(_facilityData.abilityType, null);
	}

	private void OnExpUpComplete() {
		_practiceController.facilityExpUpAnimation.DestroyAnimation();
		
		SetLevelAndIcon();

		bool levelUps	= _newLevel > _oldLevel;
		Obtero.Models.State.PracticeState practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();
		// On the last dice roll a level-up holds the finish for 1.3 seconds; in every other case
		// the count goes down at once.
		if (practiceState.remainDiceCount == 0 && levelUps) {
			Invoke("CheckStopFinish", 1.3f);
		} else {
			CheckStopFinish();
		}
	}

	private void CheckStopFinish() {
		_remainingTask--;
		// Only the exact step to zero fires the callback, so a further call that goes below zero
		// does not finish the stop again.
		if (_remainingTask == 0) {
			_onStopFinished();
		}
	}

	public override void OnLeave() {
		SetSolidWidgetsDisplay(true);
	}

	private void SetLevelAndIcon() {
		//LevelDisplay
		_levelNumber.SetNumber(_userFacility.level);

		//Icon
		UISprite icon	= (UISprite)_solidWidgetGroups[1].widgets[0];
		icon.spriteName	= _userFacility.GetImageName();
	}

	public override void SwitchAnimationState(bool isActivate) {
		base.SwitchAnimationState(isActivate);

		// _animation is optional, so a missing reference is skipped.
		if (_animation != null) {
			_animation.enabled = isActivate;
		}
	}
}
