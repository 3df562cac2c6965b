/*
 * Loops a town avatar's animation together with its onomatopoeia, moves both to the other side
 * after every fifth finished play, and offsets the draw depth of its child widgets. Init records
 * each active widget's own depth once, so the depth property adds to those recorded bases instead
 * of stacking offsets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

/// <summary>
/// 城下町のタウンアバター共通処理
/// </summary>
public class CarpenterAvatarController : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// Both sides share the 0.55 size; the left scale's negative x mirrors the avatar horizontally.
	/// </summary>
	private static readonly Vector3 _rightScale = new Vector3(0.55f, 0.55f, 1f);
	private static readonly Vector3 _leftScale = new Vector3(-0.55f, 0.55f, 1f);
	private static readonly Vector3 _rightPosition = new Vector3(91f, -234f, 0);
	private static readonly Vector3 _leftPosition = new Vector3(0f, -248f, 0);

	/// <summary> タウンアバターのアニメーション </summary>
	[SerializeField] private Animation _avatarAnimation;
	/// <summary> 擬音擬態語 </summary>
	[SerializeField] private Transform _onomatopeContainer;
	/// <summary> 擬音擬態語のアニメーション </summary>
	[SerializeField] private Animation _onomatopeAnimation;
	/// <summary> 表示順優先度 </summary>
	[SerializeField] private int _depth;

	/// <summary> スクリプト再起動時に初期化すると、設定されたdepthから始まってしまうので</summary>
	private bool _initialized = false;
	/// <summary> Widget情報 </summary>
	private UIWidget[] _widgets;
	/// <summary> 各Widgetのデフォルトdepth </summary>
	private List<int> _defaultDepths;

	/// <summary>
	/// 表示順優先度
	/// </summary>
	public int depth
	{
		// Needs Init to have run first, because Init fills _widgets and _defaultDepths. Example: a
		// widget recorded at 5 shows 25 at depth 20, then 35 at depth 30, not 55.
		set
		{
			_depth = value;
			for (int i = 0;i < _widgets.Length; i++)
			{
				_widgets[i].depth = _defaultDepths[i] + _depth;
			}
		}
		get { return _depth; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		// When Init runs again, the guard keeps the first recorded bases. Reading them again would
		// fold the current offset into each base.
		if (!_initialized)
		{
			_initialized = true;
			// 初期設定を行う
			// Widget
			_widgets = Beltelio.Util.ObjectUtil.GetActiveComponentsInChildren<UIWidget>(gameObject);
			_defaultDepths = new List<int>();
			for (int i = 0; i < _widgets.Length; i++)
			{
				int baseDepth = _widgets[i].depth;
				_defaultDepths.Add(baseDepth);
				_widgets[i].depth = baseDepth + _depth;
			}
		}

		// アニメ開始
		StartCoroutine(CoPlay());
	}

	/// <summary>最大回数分ループ後にポジションを変えてループを再生</summary>
	private IEnumerator CoPlay()
	{
		int count = 0;
		//左右どっちから歩くか
		bool isRight = false;

		SetPosition(true);

		// count goes 0 to 4 over five plays; after the fifth play it passes 3, resets, and the
		// side flips. The avatar starts on the right, so the first flip goes left.
		while (true)
		{
			// 再生
			_avatarAnimation.Play();
			_onomatopeAnimation.Play();

			// 再生終了まで待つ
			while (_avatarAnimation.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}

			// 指定回数分ループしたら、場所を変える
			if (count > 3)
			{
				count = 0;
				SetPosition(isRight);
				//位置を入れ替える
				isRight = !isRight;
			}
			else
			{
				count++;
			}
		}
	}

	private void SetPosition(bool isRight)
	{
		if (!isRight)
		{
			_onomatopeContainer.localPosition = _avatarAnimation.transform.localPosition = _leftPosition;
			_avatarAnimation.transform.localScale = _leftScale;
		}
		else
		{
			_onomatopeContainer.localPosition = _avatarAnimation.transform.localPosition = _rightPosition;
			_avatarAnimation.transform.localScale = _rightScale;
		}
	}
}
