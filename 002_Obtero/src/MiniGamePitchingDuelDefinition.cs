using System;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using UnityEngine;

/// <summary>
/// ミニゲーム・ピッチングデュエル：ゲーム定義
/// </summary>
[ExecuteInEditMode]
public class MiniGamePitchingDuelDefinition : BaseScript
{
	/// <summary>
	/// ボールのターゲット
	/// </summary>
	[SerializeField]
	private UISprite	_ballTarget;

	/// <summary>
	/// ボールのターゲットの端
	/// </summary>
	[SerializeField]
	private Transform   _ballEdge;

	/// <summary>
	/// ストライクのターゲットゾーン
	/// </summary>
	[SerializeField]
	private UISprite	_strikeZone;

	/// <summary>
	/// バットのターゲットゾーン
	/// </summary>
	[SerializeField]
    private UISprite	_batZone;

	/// <summary>
	/// ヒット率
	/// </summary>
	[SerializeField]
	[Range(0f, 1.0f)]
	private float _hitRate = 0.3f;

    /// <summary>
    /// 会心率
    /// </summary>
	[SerializeField]
	[Range(0f, 1.0f)]
	private float _excellentRate = 0.7f;

	/// <summary>
	/// バットのターゲットの大きさ
	/// </summary>
	[SerializeField]
	[Range(0, 1.0f)]
	private float _batZoneScaleRate = 0.83f;

	/// <summary>
	/// ターゲット円の大きさ
	/// </summary>
	[SerializeField]
	[Range(0, 1.0f)]
	private float _targetScaleRate = 0.8f;

	/// <summary>
	/// As the prefab held them: the target (its edge within it) and the zones under the target's container, and the
	/// container's clips, five for each pitch, that sweep the target side to side across the zones at five heights.
	/// </summary>
	public void Fill(Animation animation)
	{
		_ballTarget.transform.SetParent(animation.transform, false);
		_strikeZone.transform.SetParent(animation.transform, false);
		_batZone.transform.SetParent(animation.transform, false);
		_ballEdge.SetParent(_ballTarget.transform, false);
		_ballTarget.width = 40;
		_strikeZone.width = 160;
		_strikeZone.height = 200;
		_batZone.width = 120;
		foreach (Obtero.Const.ThrowType type in Enum.GetValues(typeof(Obtero.Const.ThrowType)))
		{
			// A left-hander's pitch plays its right-handed twin's clips (MiniGamePitchingDuelTarget.AdjustTypeName).
			if (type.ToString().StartsWith("Left"))
			{
				continue;
			}
			for (int i = 0; i < 5; i++)
			{
				var clip = animation.GetClip("MiniGamePitchingDuelTarget" + type + i + "Animation");
				var from = i % 2 == 0 ? -150f : 150f;
				clip.SetCurve(_ballTarget.name, typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0f, from) { outTangent = -from / 0.6f }, new Keyframe(1.2f, -from) { inTangent = -from / 0.6f }));
				clip.SetCurve(_ballTarget.name, typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, 60f * i - 120f)));
			}
		}
	}

	/// <summary>
	/// ターゲットがゾーンにあるかの判定
	/// </summary>
	public bool CheckInZone( UISprite ball, UISprite zone ) {
		// Hit when the ball center lies strictly inside the grown radius; equal distance counts as
		// a miss.
		var distance = GetDistance( ball, zone );

		var radius = GetRadius( zone );

		return distance < radius;
	}

	/// <summary>
	/// ターゲットとゾーンの距離
	/// </summary>
	private float GetDistance( UISprite ball, UISprite zone ) {
		// Both points are in the zone's frame: the ball's world position brought in, and the
		// zone itself at that frame's origin.
		var targetInTarget = zone.transform.InverseTransformPoint( _ballTarget.transform.position );
		return Vector3.Distance( targetInTarget, Vector3.zero );
	}

	/// <summary>
	/// ゾーンの半径 - ターゲット と ゾーンの距離の影響
	/// </summary>
	private float GetRadius( UISprite zone ) {
		// 直径を半径にする
		var radius = zone.width * 0.5f * _batZoneScaleRate;
		// Ball radius uses _targetScaleRate while the zone always uses _batZoneScaleRate, whatever
		// zone is passed.
		var targetRadius = _ballTarget.width * 0.5f * _targetScaleRate;

		var targetPosition = _ballTarget.transform.position;
		var zonePostion = zone.transform.position;

		// Angles from the x and y axes, turned to radians; their cosines give the unit direction
		// from ball to zone, since Vector3.Angle returns 0 to 180.
		var targetRad = Vector3.Angle( zonePostion - targetPosition, Vector3.right ) * Mathf.PI / 180f;

		var targetNorm = Vector3.Angle( zonePostion - targetPosition, Vector3.up ) * Mathf.PI / 180f;

		// Edge point on the ball's circle facing the zone; e.g. zone straight right gives
		// (targetRadius, 0, 0).
		var ballEdgeLocalPosition = new Vector3( targetRadius * Mathf.Cos( targetRad ), targetRadius * Mathf.Cos( targetNorm ), 0 );

		// Moves a scene object, so each call changes _ballEdge.
		_ballEdge.localPosition = ballEdgeLocalPosition;

		// ゾーンからターゲットへの距離の影響
		var target = zone.transform.InverseTransformPoint( _ballTarget.transform.position );
		var targetEdge = zone.transform.InverseTransformPoint( _ballEdge.transform.position );
		// Ball radius in zone space, so a zone scaled differently from the ball is measured the
		// same way.
		var diff = Vector3.Distance( target, targetEdge );

		return radius + diff;
	}

	/// <summary>
	/// ターゲット・バットの判定処理
	/// </summary>
	/// <returns>アクションのタイプ</returns>
	public MiniGameAnimationController.ActionResultType GetResult()
	{
		// Box test on local positions, so the ball and strike zone are taken to share a parent.
		var target = _ballTarget.transform.localPosition;
		var zone = _strikeZone.transform.localPosition;

		var width = _strikeZone.width / 2;
		var height = _strikeZone.height / 2;

		// ストライク判定
		if ( zone.x - width < target.x && target.x < zone.x + width &&
			 zone.y - height < target.y && target.y < zone.y + height )
		{
			// 続けてバットと当たったかの判定
			if ( CheckInZone( _ballTarget, _batZone ) )
			{
				// Outcome by off-center rate: below _hitRate the batter connects, above
				// _excellentRate it is a clean catch; with 0.3 and 0.7 the rates 0.3 to 0.7 give
				// StrikeGood.
				var rate = GetDamageRate();
				if ( rate < _hitRate ) {
					return MiniGameAnimationController.ActionResultType.MissHit;
				} else if ( rate > _excellentRate ) {
					return MiniGameAnimationController.ActionResultType.StrikeExcellent;
				}

				return MiniGameAnimationController.ActionResultType.StrikeGood;
			}
			else
			{
				// Inside the strike box but clear of the bat zone counts as the best strike.
				return MiniGameAnimationController.ActionResultType.StrikeExcellent;
			}
		}
		else
		{
			// Outside the strike box is always a ball, even near the bat zone.
			return MiniGameAnimationController.ActionResultType.Ball;
		}
	}

	/// <summary>
	/// ターゲットがゾーンの中心から外れた割合を取得
	/// </summary>
	public float GetDamageRate()
	{
		// 0 at the bat zone center, capped at 1 from the zone edge outward.
		var rate = this.GetDistance( _ballTarget, _batZone ) / this.GetRadius( _batZone );

		return rate > 1f ? 1f : rate;
	}

	/// <summary>
	/// ストライクコースを取得
	/// </summary>
	public MiniGamePitchingDuelCatcher.StrikeCourse GetStrikeCourse()
	{
		var target = _ballTarget.transform.localPosition;
		var zone = _strikeZone.transform.localPosition;

		// A sixth of width on each side of center marks the middle third of the zone.
		var width = _strikeZone.width / 6;
		var height = _strikeZone.height / 6;

		// 真ん中判定
		if ( zone.x - width < target.x && target.x < zone.x + width &&
			zone.y - height < target.y && target.y < zone.y + height )
		{
			return MiniGamePitchingDuelCatcher.StrikeCourse.Center;
		}

		// 左側か？
		var isLeft = target.x < zone.x ? true : false;

		// 高い位置か？
		var isHigh = target.y > zone.y ? true : false;

		// High courses have no middle-column case; anything above center that is not Center splits
		// only by side.
		if ( isHigh )
		{
			if ( isLeft ) {
				// Left of center maps to outside and right to inside.
				return MiniGamePitchingDuelCatcher.StrikeCourse.HighOutside;
			}
			return MiniGamePitchingDuelCatcher.StrikeCourse.HighInside;
		}
		
		// 中心位置か？
		var isMiddle = zone.x - width < target.x && target.x < zone.x + width ? true : false;

		// Low middle-third column returns Low before the side checks.
		if ( isMiddle ) {
			return MiniGamePitchingDuelCatcher.StrikeCourse.Low;
		}

		if ( isLeft )
		{
			return MiniGamePitchingDuelCatcher.StrikeCourse.LowOutside;
		}

		return MiniGamePitchingDuelCatcher.StrikeCourse.LowInside;
	}
}
