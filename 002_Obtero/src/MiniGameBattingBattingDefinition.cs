/*
 * Holds the timing bands for every pitch clip and grades the depth of the point transform that
 * those clips move. Fill, called from the ball's Awake, builds one band item per ThrowType and
 * writes the depth curve and just-timing event into each clip. GetResult, GetDamageRate and
 * GetChanceTimeBatting then find the item whose clip name matches and pass it the point's current
 * z.
 */
using UnityEngine;
using Beltelio.Scene;
using static Obtero.Const;

public class MiniGameBattingBattingDefinition : BaseScript {

	[SerializeField]
	private Transform 	_pointTransform;

	[SerializeField]
	private MiniGameBattingBattingDefinitionItem[]	battingDefinitions;
	[SerializeField]
	private MiniGameBattingBattingDefinitionItem[]	battinghardDefinitions;

	[System.NonSerialized]
	public MinigameBattingMode battingMode;
	/// <summary>
	/// Precision mode uses the hard list unless it is null or empty; any other mode uses the normal
	/// list.
	/// </summary>
	private MiniGameBattingBattingDefinitionItem[]	usedBattingDefinitions {
		get {
			if (this.battingMode == MinigameBattingMode.Precision) {
				return (this.battinghardDefinitions == null || this.battinghardDefinitions.Length == 0) ? this.battingDefinitions : this.battinghardDefinitions;
			} else {
				return battingDefinitions;
			}
		}
	}

	/// <summary>
	/// As the prefab filled them: a definition for each pitch's clip, which takes the point from 0 to 2 in depth over two
	/// seconds and marks the just timing at the home run's centre.
	/// </summary>
	public void Fill(Transform point, Animation animation) {
		// The curve rises with slope 1 from 0 at 0 seconds to 2 at 2 seconds, so the point's depth
		// equals the clip time in seconds. For example, at 1.1 seconds the depth is 1.1, the
		// homerunCenter value where the event sits.
		this._pointTransform = point;
		var items = new System.Collections.Generic.List<MiniGameBattingBattingDefinitionItem>();
		foreach (ThrowType type in System.Enum.GetValues(typeof(ThrowType))) {
			var item = this.gameObject.AddComponent<MiniGameBattingBattingDefinitionItem>();
			item.missLeft = 0.4f; item.hitLeft = 0.6f; item.hitCenter = 0.8f; item.homerunLeft = 1.0f;
			item.homerunCenter = 1.1f; item.homerunRight = 1.2f; item.hitRight = 1.4f; item.missRight = 1.6f;
			item.animationClip = animation.GetClip(string.Format("EventBatting{0}Animation", type));
			item.animationClip.SetCurve("_point", typeof(Transform), "localPosition.z", new AnimationCurve(new Keyframe(0f, 0f) { inTangent = 1f, outTangent = 1f }, new Keyframe(2f, 2f) { inTangent = 1f, outTangent = 1f }));
			item.animationClip.AddEvent(new AnimationEvent { time = item.homerunCenter, functionName = "AnimationEventJustTime" });
			items.Add(item);
		}
		// Replaces the normal list only; the hard list keeps its serialized items.
		this.battingDefinitions = items.ToArray();
	}

	public MiniGameAnimationController.ActionResultType GetResult (string animationName) {

		// The first item whose clip name matches is used; no match gives None here and 0 in
		// GetDamageRate.
		foreach(var definition in this.usedBattingDefinitions) {
			if(definition.animationClip.name == animationName) {
				return definition.GetResult(this._pointTransform.localPosition.z);
			}
		}
		return MiniGameAnimationController.ActionResultType.None;
	}

	public float GetDamageRate (string animationName) {
		foreach(var definition in this.usedBattingDefinitions) {
			if(definition.animationClip.name == animationName) {
				return definition.GetPointRate(this._pointTransform.localPosition.z);
			}
		}
		return 0.0f;
	}

	public bool GetChanceTimeBatting(string animationName) {
		foreach(var definition in this.usedBattingDefinitions) {
			if(definition.animationClip.name == animationName) {
				// True once the depth is strictly past the late-miss threshold, which is 1.6 with
				// Fill's values; false also when no clip matches.
				if (this._pointTransform.localPosition.z > definition.missRight) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}
}
