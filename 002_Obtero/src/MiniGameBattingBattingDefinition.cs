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
	/// Precision mode uses the hard table when it is assigned, else the normal one.
	/// </summary>
	private MiniGameBattingBattingDefinitionItem[]	usedBattingDefinitions {
		get {
			if (this.battingMode == MinigameBattingMode.Precision) {
				return this.battinghardDefinitions == null ? this.battingDefinitions : this.battinghardDefinitions;
			} else {
				return battingDefinitions;
			}
		}
	}

	/// <summary>
	/// Unknown clip names give None; damage rate gives 0 and chance-time check gives false.
	/// </summary>
	public MiniGameAnimationController.ActionResultType GetResult (string animationName) {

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
				// Strictly past missRight; the point z equal to missRight does not count.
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
