/*
 * Spawns one crowd member from a prefab as a child of this object. It offsets the depth of every
 * active widget by _depth, keeping the original depths so later changes do not compound. It starts
 * the named animation at a random point in its length, so members do not move in step. An optional
 * controller on the same object is told of the creation and, when present, takes over Play.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

public class MobCrowdAvatarAnimation : BaseScript
{
	// アニメーションの種類
	public enum AnimationName
	{
		MobGirlSmileJump,		//!< 村娘↑ジャンプ
	}

	// 重なり順
	[SerializeField]
	int _depth;

	// 表示するオブジェクト
	[SerializeField]
	GameObject _prefab;
	
	// アニメーション
	[SerializeField]
	string _animationName;

	// 生成されているか
	bool _isCreated;

	// 生成されたオブジェクト
	GameObject _avatar;
	
	// 重なり順制御のための
	UIWidget[] _widgets;

	// 自動で生成されるかどうか
	[SerializeField]
	bool _isAutoCreate = true;

	// デフォルトのdepthを保持しておく
	List<int> _defaultDepths;

	// モブ群のコントローラー
	MobCrowdAvatarAnimationControllerBase _controller;


	/// <summary>
	/// 重なり順設定
	/// </summary>
	public int depth
	{
		set
		{
			_depth = value;
			for (int i = 0; i < _widgets.Length; i++)
			{
				// Example: a widget whose original depth is 5 gets 15 with depth 10, and 25 when
				// set to 20, not 35. _widgets and _defaultDepths exist only after Create.
				_widgets[i].depth = _defaultDepths[i] + _depth;
			}
		}

		get
		{
			return _depth;
		}
	}

	/// <summary>
	/// 自動から生成してるかどうか
	/// </summary>
	public bool isAutoCreate
	{
		get
		{
			return _isAutoCreate;
		}
	}

	/// <summary>
	/// 生成されたかどうか
	/// </summary>
	public bool isCreated
	{
		get
		{
			return _isCreated;
		}

		private set
		{
			// Only Create sets this.
			_isCreated = value;
		}
	}

	/// <summary>
	/// アバター
	/// </summary>
	public GameObject avatar {
		get {
			return _avatar;
		}
	}

	public override void Awake()
	{
		base.Awake();

		// モブ用コントローラーも取得
		_controller = GetComponent<MobCrowdAvatarAnimationControllerBase>();

		// 自動生成なら生成します
		if (_isAutoCreate)
		{
			// Without auto-create, the caller must call Create before depth or Play are used.
			Create();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Create()
	{
		// 生成されてたら戻る
		if (isCreated)
		{
			// A second call does nothing, so widgets are offset only once.
			return;
		}

		// アバター生成
		_avatar = GameObject.Instantiate(_prefab) as GameObject;

		// 親設定
		_avatar.transform.parent = this.transform;

		// 座標など設定
		_avatar.transform.localPosition = Vector3.zero;
		_avatar.transform.localScale = Vector3.one;
		
		// Widget取って・・
		_widgets = ObjectUtil.GetActiveComponentsInChildren<UIWidget>(_avatar);
		
		// デフォルトのdepthを入れておく
		_defaultDepths = new List<int>();

		// Depth設定
		for (int i = 0; i < _widgets.Length; i++)
		{
			// 現在の深さ
			var nowDepth = _widgets[i].depth;

			// デフォルトの深さに現在の深さを入れる
			_defaultDepths.Add(nowDepth);

			// 渡されたデプスも足して現在のデプスを追加する
			_widgets[i].depth = nowDepth + _depth;
		}

		// 存在確認
		if (_avatar != null)
		{
			// AnimationState取得
			var state = _avatar.GetComponent<Animation>()[_animationName];

			// アニメーションステートが存在するか
			if (state != null)
			{
				// アニメーション長さ取って・・
				var length = state.length;

				// 長さの範囲でランダムな時間から開始させる
				state.time = Random.Range(0.0f, length);
			}
		}

		// 生成完了
		isCreated = true;

		// コントローラが存在するか？
		if (_controller != null)
		{
			// コントローラに生成完了を通知
			_controller.CreateAvatar(this);
		}
	}
	
	/// <summary>
	/// アニメーションを再生します
	/// </summary>
	public void Play()
	{
		// 生成されてて存在してたら・・
		if (isCreated && 
		    _avatar.GetComponent<Animation>() != null &&
		    _animationName != null)
		{
			// コントローラが存在するなら何とかしてもらおう
			if (_controller != null)
			{
				// With a controller, this object's own clip call is skipped.
				_controller.StartAnimationPlay();
			}
			else
			{
				// アニメーションを再生してあげて・・
				_avatar.GetComponent<Animation>().Play(_animationName.ToString());
			}
		}
	}

}
