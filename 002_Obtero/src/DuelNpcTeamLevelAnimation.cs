/*
 * Shows a rival team's level change as a sliding panel. Show compares the two levels and starts
 * one of two coroutine sequences, after stopping any sequence still running. Both sequences end in
 * End, which hides the panel and invokes the stored callback once. Equal levels go straight to
 * End, so the callback runs before Show returns. Setup must come before a level-up, because that
 * sequence shows and hides the rival aura through the duel controller.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DuelNpcTeamLevelAnimation : Beltelio.Scene.BaseScript
{
	public delegate void CompleteDelegate();

	[SerializeField] private Transform		_root;
	[SerializeField] private Transform		_teamRoot;
	[SerializeField] private Transform		_levelRoot;
	[SerializeField] private ColorObject	_arrowRoot;
	[SerializeField] private ColorObject	_levelAfterColor;
	[SerializeField] private ColorObject	_lightRoot;
	[SerializeField] private GameObject		_levelUpTxt;			// 向かって左側から入ってくる
	[SerializeField] private GameObject		_levelDownTxt;			// 向かって右側から入ってくる
	[SerializeField] private NumberImage	_levelBefore;			// 変更前のレベル
	[SerializeField] private NumberImage	_levelAfter;			// 変更後のレベル
	[SerializeField] private UISprite		_arrow;					// 変更時の矢印
	[SerializeField] private Animation		_levelNumberAnimation;	// レベルアップ時の数字変更アニメーション

	private Coroutine						_showCoroutine;
	private DuelController					_duelController;
	private CompleteDelegate				_onComplete;

	public override void Awake()
	{
		base.Awake();

		// ここで非アクティブにしておかないと Awake 時に一瞬アクティブになる
		_root.gameObject.SetActive(false);
	}

	public void Setup(DuelController duelController)
	{
		_duelController = duelController;
	}

	public void Show(int levelBefore, int levelAfter, CompleteDelegate onComplete = null)
	{
		// 中身をクリアしておく
		_onComplete = onComplete;

		_levelUpTxt.SetActive(false);
		_levelDownTxt.SetActive(false);

		if(_showCoroutine != null)
		{
			StopCoroutine(_showCoroutine);
			_showCoroutine = null;
		}

		// A level-up uses silver digits before, gold digits after and a tighter -40 padding; a
		// level-down uses white digits on both sides with -30 padding.
		if(levelAfter > levelBefore)
		{
			// レベルアップ（アニメーション有り）
			_arrow.spriteName = "level_enemy_team_arrow_1";

			_levelBefore.numberPrefixName = "level_enemy_team_num_silver_";
			_levelBefore.number = levelBefore;

			_levelAfter.padding = -40f;
			_levelAfter.numberPrefixName = "level_enemy_team_num_gold_";
			_levelAfter.number = levelAfter;

			LevelUp();
		}
		else if(levelAfter < levelBefore)
		{
			// レベルダウン（アニメーション無し）
			_arrow.spriteName = "level_enemy_team_arrow_2";

			_levelBefore.numberPrefixName = "level_enemy_team_num_white_";
			_levelBefore.number = levelBefore;

			_levelAfter.padding = -30f;
			_levelAfter.numberPrefixName = "level_enemy_team_num_white_";
			_levelAfter.number = levelAfter;

			LevelDown();
		}
		else
		{
			// 変化無し
			End();
		}
	}

	// レベルアップ
	private void LevelUp()
	{
		// Reset puts the team and level rows at their resting spots; the lines below then move
		// them off to the left so CoLevelUp can slide them back in.
		Reset();

		// アニメーション初期化
		_teamRoot.localPosition  = new Vector3(-840f, 177f, 0f);
		// CoLevelUp brings this row to x = -35 + 71 = 36, the same x that Reset uses as its
		// resting place.
		_levelRoot.localPosition = new Vector3(-712, -102f, 0f);
		_root.localPosition      = Vector3.zero;
		_levelAfterColor.alpha   = 0f;
		_arrowRoot.alpha         = 0f;

		// 表示
		_root.gameObject.SetActive(true);
		_levelUpTxt.SetActive(true);

		// アニメーションスタート
		_showCoroutine = StartCoroutine(CoLevelUp());
	}

	private IEnumerator CoLevelUp()
	{
		// 1.開始
		yield return new WaitForSeconds(0.5f);

		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BpGet);

		HOTween.To(_teamRoot, 0.6f, new TweenParms().Prop("localPosition", new Vector3(-92f, 177f, 0f)).Ease(EaseType.EaseOutBack));
		_lightRoot.ChangeAlpha(1f, 0.3f);

		yield return new WaitForSeconds(0.3f);

		// 2.レベルアップ
		HOTween.To(_levelRoot, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-35f + 71f, -102f, 0f)).Ease(EaseType.EaseOutBack));

		yield return new WaitForSeconds(0.3f);

		// 3.矢印
		_arrowRoot.transform.localPosition = new Vector3(-35f + 7f, -6f, 0f);
		HOTween.To(_arrowRoot.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
		_arrowRoot.ChangeAlpha(1f, 0.2f);

		yield return new WaitForSeconds(0.3f);

		// 4.LevelAfter
		_levelAfterColor.ChangeAlpha(1f, 0.3f);

		yield return new WaitForSeconds(0.3f);

		// 5.level number(SE)
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.MiniGameShowRank);
		_levelNumberAnimation.Play();

		// Polled each frame until the legacy Animation clip stops; after that the rival aura is
		// shown for one second.
		while(_levelNumberAnimation.isPlaying)
		{
			yield return 0;
		}

		_duelController.rivalController.ShowAura();

		yield return new WaitForSeconds(1f);

		// 6.終了
		_lightRoot.ChangeAlpha(0f, 0.3f);

		yield return new WaitForSeconds(0.3f);

		// The whole panel leaves to the right, to x=740, over 0.5 s, and the matching wait lets it
		// finish before the aura is hidden and End runs.
		HOTween.To(_root, 0.5f, new TweenParms().Prop("localPosition", new Vector3(740f, 0, 0)).Ease(EaseType.EaseInBack));

		yield return new WaitForSeconds(0.5f);

		_duelController.rivalController.HideAura();

		End();
	}

	// レベルダウン
	private void LevelDown()
	{
		Reset();

		// アニメーション初期化
		_root.localPosition = new Vector3(-740, 0, 0);
		_root.gameObject.SetActive(true);
		_levelDownTxt.SetActive(true);

		// アニメーションスタート
		_showCoroutine = StartCoroutine(CoLevelDown());
	}

	private IEnumerator CoLevelDown()
	{
		// 1.開始
		yield return new WaitForSeconds(0.6f);

		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BpGet);

		HOTween.To(_root, 0.6f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));
		_lightRoot.ChangeAlpha(1f, 0.3f);

		yield return new WaitForSeconds(0.3f);

		// 2.矢印
		_arrowRoot.transform.localPosition = new Vector3(-35f + 7f, -6f, 0f);
		HOTween.To(_arrowRoot.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
		_arrowRoot.ChangeAlpha(1f, 0.2f);

		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.MiniGameShowRank);

		yield return new WaitForSeconds(0.3f);

		// 3.LevelAfter
		_levelAfterColor.ChangeAlpha(1f, 0.3f);

		yield return new WaitForSeconds(1f);

		// 4.終了
		_lightRoot.ChangeAlpha(0f, 0.3f);

		yield return new WaitForSeconds(0.3f);

		HOTween.To(_root, 0.5f, new TweenParms().Prop("localPosition", new Vector3(740f, 0, 0)).Ease(EaseType.EaseInBack));

		yield return new WaitForSeconds(0.5f);

		End();
	}

	// 表示終了
	private void End()
	{
		// The light is switched off here and back on by Reset, which runs before each animated
		// sequence.
		_lightRoot.gameObject.SetActive(false);
		_root.gameObject.SetActive(false);

		if(_onComplete != null)
		{
			_onComplete();
			_onComplete = null;
		}
	}

	// アニメーション初期化
	private void Reset()
	{
		// Leaves the panel hidden, every fade at zero and each row at its resting position; the
		// callers then place the rows for their entry.
		_root.gameObject.SetActive(false);
		_lightRoot.gameObject.SetActive(true);
		_levelAfterColor.alpha  = 0f;
		_lightRoot.alpha        = 0f;
		_arrowRoot.alpha        = 0f;
		_root.localPosition     = Vector3.zero;
		_teamRoot.localPosition = new Vector3(-92f, 177f, 0f);
		_levelRoot.localPosition = new Vector3(36f, -102f, 0f);
	}

	public override void Format()
	{
		base.Format();

		// Clears the callback, the controller and the stored coroutine handle, so Setup is needed
		// again before a level-up.
		_onComplete		= null;
		_duelController = null;
		_showCoroutine  = null;
	}
}
