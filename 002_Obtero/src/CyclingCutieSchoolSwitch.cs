/*
 * Swaps a cutie avatar's school textures to an atlas for its complexion; complexion 1 or below
 * leaves the textures unchanged.
 */
using UnityEngine;

using Beltelio;
using Obtero;
using Obtero.Util;
using Obtero.Models.Data;
using Obtero.Models.State;


public class CyclingCutieSchoolSwitch : MonoBehaviour {
	public const int DEFAULT_COMPLEXION = 1;

	[SerializeField] AvatarMaterialReplacer _materialReplacer;


	public void UpdateCutieSchool(CutieAvatarAnimation cutieAvatar, CutieData cutieData) {
		if (cutieData.complexion > DEFAULT_COMPLEXION) {
			// For example, complexion 3 gives cutie_school_atlas_3, which is passed as both
			// texture names.
			string textureName = string.Format("cutie_school_atlas_{0}", cutieData.complexion);
			_materialReplacer.UpdateTextureName(cutieAvatar, textureName, textureName);
		}
	}
}
