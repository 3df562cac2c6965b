/*
 * Fills one member row with a face sprite, position icon, name and stamina slider, or blanks the
 * row when no player is given.
 */
using UnityEngine;
using Obtero.Common;
using Models = Obtero.Models.Data;
using static Obtero.Const;
using Beltelio;

public class TeamMemberInfo : MonoBehaviour {

	[SerializeField]
	UISprite _face = null;
	[SerializeField]
	UISprite _positionType = null;
	[SerializeField]
	UILabel _name = null;
	[SerializeField]
	StaminaSlider _staminaSlider = null;

	private readonly int _iconsize = 37;

	public void SetUp(Models.TeamPlayerMinimumData playerData) {
		if (playerData == null) {
			_face.enabled = false;
			_positionType.enabled = false;
			_name.enabled = false;
			// An empty slot hides the three widgets and zeroes the slider instead of hiding it.
			_staminaSlider.SetStamina(0, 0, 0);
		} else {
			_face.enabled = true;
			// avatarId is padded to two digits, so 7 gives img_status_face_07.
			_face.spriteName = string.Format("img_status_face_{0:D2}", playerData.avatarId);
			_face.MakePixelPerfect();
			_positionType.enabled = true;
			_positionType.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(_iconsize, playerData.fieldingPositionType);
			_positionType.MakePixelPerfect();
			_name.enabled = true;
			_name.text = playerData.name;
			_staminaSlider.SetStamina(playerData.stamina, playerData.maxStamina, 0);
		}
	}
}
