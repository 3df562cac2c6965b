/*
 * Hosts the skill-book animation: it receives a Param, hands it to TrainingSkillAnimation, starts
 * playback once the shield is hidden, possibly after an explanation board, and on OK runs the
 * caller's callback and leaves the scene.
 */
using UnityEngine;
using System;
using Obtero.Models.State;
using Obtero.Models.Data;

public class TrainingSkillAnimationScene : SceneRoot
{
	/// <summary>
	/// Holds the animation's inputs; its properties are set only by the constructor.
	/// </summary>
	public class Param
	{
		public Param(PlayerSkillState.SkillNoteUseStatus status, PlayerLargeData beforePlayerData, UserSkillBookData useSkillBookData, PlayerSkillData afterSkillData, int overrideIndex, bool isFirstTime, PlayerSkillState.OnCompleteAnimation onCompleteAnimation)
		{
			this.status = status;
			this.beforePlayerData = beforePlayerData;
			this.useSkillBookData = useSkillBookData;
			this.afterSkillData = afterSkillData;
			this.overrideIndex = overrideIndex;
			this.isFirstTime = isFirstTime;
			this.onCompleteAnimation = onCompleteAnimation;
		}

		public PlayerSkillState.SkillNoteUseStatus status {
			get;
			private set;
		}

		public PlayerLargeData beforePlayerData {
			get;
			private set;
		}
        
		public UserSkillBookData useSkillBookData {
			get;
			private set;
		}
        
		public PlayerSkillData afterSkillData {
			get;
			private set;
		}

		public int overrideIndex {
			get;
			private set;
		}

		public PlayerSkillState.OnCompleteAnimation onCompleteAnimation {
			get;
			private set;
		}

		public bool isFirstTime {
			get;
			private set;
		}
	}

	private delegate void OnExplanationBoardFinish(bool unableSkip);

	[SerializeField]
	private TrainingSkillAnimation _trainingSkillAnimation = null;

	private Param _param = null;

	/// <summary>
	/// Reads _param, so it relies on InitWithParam having stored it earlier.
	/// </summary>
	public override void InitAsync (Action onComplete)
	{
		//アニメーションのセットアップ
		_trainingSkillAnimation.Setup(this._param, OnComplete);

		base.InitAsync (onComplete);
	}

	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);
		// Null when sceneParam is not a Param.
		_param = sceneParam as Param;
	}

	public override void StartScene ()
	{
		base.StartScene ();

		ShieldManager.Instance.HideAlphaShield(0.0f, () => {
			ShowExplanationBoard(_trainingSkillAnimation.Play);
		});		
	}

	private void ShowExplanationBoard(OnExplanationBoardFinish onComplete)
	{
		TutorialManager.Explanation after = TutorialManager.Explanation.AnimationSkip;

		bool hasRead = TutorialManager.Instance.HasReadExplanation(after);

		// The board appears only while unread and never on a first-time run; once it closes,
		// playback starts with skipping allowed.
		if (!hasRead && !_param.isFirstTime)
		{
			ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(after, () =>
				{
					//スキップ可能な説明ボードなので、続きのアニメーションはスキップ不可
					onComplete(false);
				});

			ExplanationBoardScene.Open(param);
		}
		else
		{
			// First-time runs play with skipping disabled; other runs, whose board is already
			// read, can skip.
			onComplete(_param.isFirstTime);
		}
	}

	/// <summary>
	/// Bound as the OK callback in InitAsync: runs the caller's callback if there is one, then
	/// returns to the previous scene.
	/// </summary>
	private void OnComplete()
	{
		if (_param.onCompleteAnimation != null)
		{
			_param.onCompleteAnimation();
		}

		SceneManager.Instance.BackScene();
	}
}
