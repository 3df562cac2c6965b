/*
 * Drives the girl avatar. Awake clones a bone-animation prefab under this object and adds a
 * RenderQueueAdjuster tied to _targetWidget, so her draw order follows that widget's depth. Init
 * starts an endless random blink. Play forwards enum members as clip names. The attach methods
 * parent objects to named bones and record them in two dictionaries keyed by instance ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using SmoothMoves;

public class GirlAvatarAnimation : BaseScript
{
	/// <summary>
	/// 女の子だけ専用
	/// </summary>
	public enum AnimationName
	{
		/// <summary>
		/// Members are passed by name to the bone animation, so renaming one changes the clip it
		/// asks for.
		/// </summary>
		Stand,					//!< 待機
		BellWait,			//!< 鈴を持って構え
		BellReady,			//!< 鈴を持つ
		Bell,					//!< 鈴を鳴らす
		ItemReady,			//!< 箱を持つ
		Item,					//!< 箱を開ける
		Joy,					//!< 喜ぶ
		JoyJump,				//!< その場ジャンプ
		ApproachJumpReady,		//!< 近づくジャンプ準備
		ApproachJump,			//!< 近づくジャンプ
	}

	// 女の子用WidgetTarget
	[SerializeField]
	UIWidget _targetWidget;

	// アバターのプレハブ
	[SerializeField]
	BoneAnimation _avatarPrefab;

	// アバター
	RenderQueueAdjuster _renderQueueAdjuster;
	BoneAnimation _boneAnimation;

	// アタッチしているオブジェクト
	Dictionary<int, GameObject> _attachedObjects = new Dictionary<int, GameObject>(); // key == InstanceID; value == AttachObject

	// アタッチしているオブジェクトが指定するボーンの名前
	Dictionary<int, string> _attachedBoneNames = new Dictionary<int, string>(); // key == InstanceID; value == BoneName

	/// <summary>
	/// 目の状態定義
	/// </summary>
	const float winkDuration = 0.2f;

	/// <summary>
	/// Each gap between blinks is drawn by Random.Range between these bounds, for example 4.6
	/// seconds.
	/// </summary>
	const float minWinkInterval = 3.0f;
	const float maxWinkInterval = 7.0f;

	/// <summary>
	/// After each blink, a 15 in 100 draw makes the next blink follow after 0.5 seconds instead of
	/// a random gap.
	/// </summary>
	const float doubleWinkPercentage = 15.0f;
	const float doubleWinkInterval = 0.5f;


	
	/// <summary>
	/// 親 Depthだぜ☆
	/// </summary>
	public int depth
	{
		set
		{
			// This is the widget the render-queue adjuster follows, so it sets the whole avatar's
			// draw order.
			_targetWidget.depth = value;	// depth あげるってさ
		}
		get
		{
			// 特に深い意味無さそうだけど、depthのgetterも作っておきましたよ!!
			return _targetWidget.depth;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// アバターを生成して
		_boneAnimation = ObjectUtil.CloneGameObject<BoneAnimation>(_avatarPrefab);
		// The clone is placed at this object's origin at unit scale.
		_boneAnimation.transform.parent = transform;
		_boneAnimation.transform.localScale = Vector3.one;
		_boneAnimation.transform.localPosition = Vector3.zero;

		// 表示を合わせるために何とかする
		_renderQueueAdjuster = _boneAnimation.gameObject.AddComponent<RenderQueueAdjuster>();
		_renderQueueAdjuster.targetWidget = _targetWidget;
	}

	/// <summary>
	/// サブクラスの初期化処理
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		// Blinking starts at Init, not Awake, and is never stopped here.
		StartAutoWink();
	}

	// アニメーションを再生します
	public void Play(AnimationName animationName)
	{
		// Example: AnimationName.ItemReady requests the clip "ItemReady".
		_boneAnimation.Play(animationName.ToString());
	}


	#region TextureSwap
	// ウィンク（目パチ）を開始
	private void StartAutoWink()
	{
		StartCoroutine(CoAutoWink());
	}

	// 自動でパチパチさせたければこのコルーチンを開始させておいて
	private IEnumerator CoAutoWink()
	{
		// ケータイの初期位置は目開いてて欲しい
		_boneAnimation.RestoreBoneTexture("Face");

		// 一度目のウィンク
		yield return new WaitForSeconds(Random.Range(minWinkInterval, maxWinkInterval));

		// こっからループ
		while (true)
		{
			// Eyes closed for 0.2 seconds, then restored. A cycle is either 0.2+0.5 seconds or 0.2
			// plus 3 to 7 seconds.
			_boneAnimation.SwapBoneTexture(
				"Face",
				"GirlAvatar",
				"front_face_2",
				"GirlAvatar",
				"front_face_1");
		
			// 0.2秒間目を瞑るよ
			yield return new WaitForSeconds(winkDuration);

			// 目を開くよ
			_boneAnimation.RestoreBoneTexture("Face");

			// 規定以下のランダムだと・・
			if (Random.Range(0.0f, 100.0f) < doubleWinkPercentage)
			{
				// 0.5秒で即連続目パチ
				yield return new WaitForSeconds(doubleWinkInterval);
			}
			else
			{
				// 通常どおりランダム秒数待つ
				yield return new WaitForSeconds(Random.Range(minWinkInterval, maxWinkInterval));
			}
		}
	}

	/// <summary>
	/// ボーンに自作オブジェクトをくっつける（文字列が不正ならBoneAnimation.Logger 参照）
	/// </summary>
	public void AttachObjectToBone(string boneName, GameObject attachObject, bool reset = true)
	{
		// Keyed by instance ID, so attaching the same object again replaces its bone name instead
		// of adding an entry.
		var id = attachObject.GetInstanceID();
		// オブジェクトとボーン名の参照
		_attachedBoneNames[id] = boneName;

		// オブジェクトの参照
		_attachedObjects[id] = attachObject;
		
		// くっつける
		AttachObjectToBoneInternal(boneName, attachObject, reset);
	}
	
	/// <summary>
	/// 内部用くっつける
	/// </summary>
	private void AttachObjectToBoneInternal(string boneName, GameObject attachObject, bool reset = true)
	{
		// アバターが存在するか
		if (_boneAnimation != null)
		{
			// Without a bone animation, the object is still recorded but not parented.
			var boneTransform = _boneAnimation.GetBoneTransform(boneName);
			
			attachObject.transform.parent = boneTransform;

			// 座標とScaleを調整する
			if (reset)
			{
				// With reset the object snaps to the bone's origin; without it, Unity's parent
				// setter keeps its world pose.
				attachObject.transform.localPosition = Vector3.zero;
				attachObject.transform.localScale = Vector3.one;
				attachObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
		}
	}

	/// <summary>
	/// ボーンからオブジェクトを切り離す
	/// </summary>
	public void DetachObjectToBone(GameObject detachObject)
	{
		// オブジェクトIDを元に登録を削除
		var id = detachObject.GetInstanceID();
		// Removing an unknown ID does nothing, so detaching an unattached object only clears its
		// parent.
		_attachedObjects.Remove(id);
		_attachedBoneNames.Remove(id);

		// 親を潰してあげれば何とかなる
		detachObject.transform.parent = null;
	}
	
	#endregion

}
