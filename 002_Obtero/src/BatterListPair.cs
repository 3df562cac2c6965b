using UnityEngine;

/// <summary>
/// 試合前のバッター対戦の2人組
/// </summary>
public class BatterListPair : MonoBehaviour
{
	[SerializeField]
	private Animation _animation;

	[SerializeField]
	private UISprite _center;

	[SerializeField]
	private GameUser _firstAttack;

	[SerializeField]
	private GameUser _secondAttack;

	/// <summary>
	/// アニメーションさせるときに表示しなければいけないアイテム一覧
	/// </summary>
	[SerializeField]
	private Transform[] _animationVisibleObject;

	/// <summary>
	/// アニメーションさせるときに非表示にしなければいけないアイテム一覧
	/// </summary>
	[SerializeField]
	private Transform[] _animationInvisibleObject;

	/// <summary>
	/// アニメーター
	/// </summary>
	public Animation animation { get { return _animation; } }

	/// <summary>
	/// センター画像
	/// </summary>
	public UISprite center { get { return _center; } }

	/// <summary>
	/// 先攻プレイヤー
	/// </summary>
	public GameUser firstAttack { get { return _firstAttack; } }

	/// <summary>
	/// 後攻プレイヤー
	/// </summary>
	public GameUser secondAttack { get { return _secondAttack; } }

	/// <summary>
	/// 先攻 / 後攻のプレイヤーをクリアする.
	/// </summary>
	public void Clear()
	{
		// Null data is what CoShowBattingOrder uses to tell whether a side of the pair is empty,
		// so cleared pairs are hidden there.
		_firstAttack.SetUp(null, null, null, Obtero.Const.DefencePosition.None, 0, false);
		_secondAttack.SetUp(null, null, null, Obtero.Const.DefencePosition.None, 0, false);
	}
	/// <summary>
	/// 表現用のスケールをすべてリセットする
	/// </summary>
	public void ResetScale()
	{
		// 表示するものは等倍に戻しておく
		foreach (var visible in _animationVisibleObject)
		{
			visible.localScale = Vector3.one;
		}
		// センター以外を消しておく
		foreach (var invisible in _animationInvisibleObject)
		{
			invisible.localScale = Vector3.zero;
		}
	}
}
