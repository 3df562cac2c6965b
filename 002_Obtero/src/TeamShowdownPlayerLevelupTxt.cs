/*
 * Plays a level-up banner: Setup hides every part and resets scales and alphas, Show activates the
 * object, grows a light burst with a sound effect and starts CoShow. CoShow flashes the "Lv" base
 * first, then the level number, marks the show complete, waits _delayHideTime and calls Hide.
 * Setup must run before Show, because CoShow uses the ColorObject references that only Setup
 * caches. Hide is ignored until the show is complete, and the hide callback given to Show fires
 * only when Format runs.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// チーム対抗戦でプレイヤー戦勝利後にレベルアップしているのを表示するUI
/// </summary>
public class TeamShowdownPlayerLevelupTxt : Beltelio.Scene.BaseScript
{
	#region SerializeField

	[SerializeField]
	private Transform _base;

	[SerializeField]
	private ColorObject _flash;

	[SerializeField]
	private ColorObject _shine;

	[SerializeField]
	private NumberImage _levelNumber;

	[SerializeField]
	private NumberImage _levelNumberFlash;

	[SerializeField]
	private ColorObject _levelNumberShine;

	[SerializeField]
	private Transform _levelupLightRadiation;

	[SerializeField]
	private Transform _levelupShine;

	[SerializeField]
	private ParticleSystem _confetti;

	[SerializeField]
	private UISprite _lvTxt;

	#endregion

	private ColorObject _flashColorObject;

	private ColorObject _levelNumberFlashColorObject;

	private IEnumerator _coShow;

	public override void Awake()
	{
		base.Awake();
		// as the prefab carried: the level number's flash fades as a colour object (Setup reads it)
		_levelNumberFlash.gameObject.AddComponent<ColorObject>();
	}

	/// <summary>
	/// 初期化して，初期状態に戻す
	/// </summary>
	public void Setup()
	{
		// 元オブジェクトを非表示化
		gameObject.SetActive(false);
	
		// オブジェクトを非表示化
		_base.gameObject.SetActive(false);
		_flash.gameObject.SetActive(false);
		_levelNumber.gameObject.SetActive(false);
		_levelNumberFlash.gameObject.SetActive(false);
		_shine.gameObject.SetActive(false);
		_levelNumberShine.gameObject.SetActive(false);
		_confetti.gameObject.SetActive(false);
		_levelupLightRadiation.gameObject.SetActive(false);
		_levelupShine.gameObject.SetActive(false);
		_lvTxt.gameObject.SetActive(false);

		// scaleを初期状態に
		_base.localScale = Vector3.one;
		_flash.transform.localScale = Vector3.one;
		_levelNumber.transform.localScale = Vector3.one;
		_levelNumberFlash.transform.localScale = Vector3.one;
		_shine.transform.localScale = Vector3.one;
		_levelNumberShine.transform.localScale = Vector3.one;

		// 未参照なら，参照を取得
		if (_flashColorObject == null) _flashColorObject = _flash.gameObject.GetComponent<ColorObject>();
		// This ColorObject is the one Awake adds, so the lookup finds it as long as Awake has
		// already run.
		if (_levelNumberFlashColorObject == null) _levelNumberFlashColorObject = _levelNumberFlash.gameObject.GetComponent<ColorObject>();

		// alpha値を初期状態に
		_flashColorObject.alpha = 1.0f;
		_levelNumberFlashColorObject.alpha = 1.0f;
		_shine.alpha = 1.0f;
		_levelNumberShine.alpha = 1.0f;

		// 表示完了フラグをリセット；表示完了前に非表示になるのを避けるため
		_isShowCompleted = false;
	}

	/// <summary>
	/// 表示する
	/// </summary>
	public Coroutine Show(long level, CompleteDelegate onHideComplete = null)
	{
		// Stored now but only invoked from Format; Hide itself never calls it.
		_onHideComplete = onHideComplete;

		// 表示完了フラグをリセット；表示完了前に非表示になるのを避けるため
		_isShowCompleted = false;

		// gameObjectをアクティブ化
		gameObject.SetActive(true);

		// Stops a run that is still in progress so two sequences never drive the same objects; the
		// stopped run never reaches its own Hide.
		if (_coShow != null) StopCoroutine(_coShow);
		// Kept in a field so Hide can stop this exact run.
		_coShow = CoShow(level);

		// その他オブジェクトをアクティブ化
		_confetti.gameObject.SetActive(true);
		_levelupShine.gameObject.SetActive(true);
		_levelupLightRadiation.gameObject.SetActive(true);
		
		// 光演出
		_levelupLightRadiation.transform.localScale = Vector3.zero;
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityLvlupShort);
		HOTween.To(_levelupLightRadiation.transform, 0.5f,
				new TweenParms()
					.Prop("localScale", new Vector3(1.5f, 1.5f, 1.0f))
					.Ease(EaseType.EaseOutCubic)
		);
		
		// The caller can yield on this until the whole sequence finishes, including the 3s wait
		// and Hide.
		return StartCoroutine(_coShow);
	}

	/// <summary>
	/// 表示コルーチン
	/// </summary>
	/// <param name="level"></param>
	/// <returns></returns>
	private IEnumerator CoShow(long level)
	{
		yield return null;

		// レベルアップのLv~の部分表示
		Flash(_base, _flashColorObject, _shine);
		// Timing from the first flash: the number flashes at 0.2s, completion is set at 0.5s and
		// Hide runs at 3.5s.
		yield return new WaitForSeconds(0.2f);

		// 数値を初期化
		_levelNumber.SetNumber(level);
		// Both number images get the same value so the flash overlay matches the number under it.
		_levelNumberFlash.SetNumber(level);

		// 数値表示
		Flash(_levelNumber.transform, _levelNumberFlashColorObject, _levelNumberShine);
		_lvTxt.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.3f);

		// From here on an outside Hide call takes effect; before this point it only logs a
		// warning.
		_isShowCompleted = true;
		yield return new WaitForSeconds(_delayHideTime);

		// 表示して，しばらく経ったら，演出時間とか抜きでとにかく必ず消える
		Hide();
	}

	/// <summary>
	/// The shine grows to 6x in 0.2s and fades out over 0.3s, while the flash copy grows to 6x and
	/// fades over 0.3s; the scale 1 and alpha 1 restored by Setup are the start values for each
	/// show.
	/// </summary>
	private void Flash(Transform target, ColorObject targetFlash, ColorObject shine)
	{
		// shine演出
		shine.gameObject.SetActive(true);
		HOTween.To(shine.transform, 0.2f, new TweenParms()
			.Prop("localScale", new Vector3(6.0f, 6.0f, 1.0f))
			.Ease(EaseType.EaseOutCubic)
		);
		shine.ChangeAlpha(0.0f, 0.3f, null, EaseType.EaseOutCubic);

		// 表示して，四角形をぶわっと拡大しながら消す演出
		target.gameObject.SetActive(true);
		targetFlash.gameObject.SetActive(true);
		HOTween.To(targetFlash.transform, 0.3f, new TweenParms()
			.Prop("localScale", new Vector3(6.0f, 6.0f, 1.0f))
			.Ease(EaseType.EaseOutCubic)
		);
		targetFlash.ChangeAlpha(0.0f, 0.3f, null, EaseType.EaseOutCubic);
	}

	public void Hide()
	{
		// 表示完了してなければ非表示にしない；表示完了前に消えるのを防ぐのが目的
		if (!_isShowCompleted)
		{
			Debug.LogWarning("尚未顯示完成");
			return;
		}

		// When reached from the end of CoShow this stops the running coroutine itself; the
		// deactivation below still executes.
		if (_coShow != null) StopCoroutine(_coShow);

		// 非表示化
		gameObject.SetActive(false);
	}

	public override void Format()
	{
		base.Format();
		// Runs the callback at most once, then clears it so a later Format does nothing.
		if (_onHideComplete != null) _onHideComplete();
		_onHideComplete = null;
	}

	#region Hideタイミングのしばらく待つ時間
	/// <summary>
	/// Seconds between show completion and the automatic Hide.
	/// </summary>
	private const float _delayHideTime = 3.0f;
	#endregion

	#region Delegate
	/// <summary> 完了したときのデリゲート </summary>
	public delegate void CompleteDelegate();
	#endregion
	/// <summary>
	/// Set by each Show, run and cleared in Format.
	/// </summary>
	private CompleteDelegate _onHideComplete;

	/// <summary> 表示が完了したかどうか；表示完了前に非表示になるのを防ぐため </summary>
	private bool _isShowCompleted = false;
}
