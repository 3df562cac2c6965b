/*
 * Shows one ability condition: icon and name sprites chosen from the ability type, a number or a
 * no-value marker, and an OK or NG sub icon. ExecuteInEditMode and the Execute context menu let
 * UpdateIcons run in the editor.
 */
using UnityEngine;
using Obtero;

[ExecuteInEditMode]
public class SkillCondParameter : MonoBehaviour {
	[SerializeField] Obtero.Const.AbilityType _abilityType;
	[SerializeField] NumberImage _value;
	[SerializeField] GameObject _noValue;
	[SerializeField] UISprite _abilityIcon;
	[SerializeField] UISprite _abilityName;
	[SerializeField] UISprite _subIcons;
	
	public Obtero.Const.AbilityType abilityType { 
	  get {
        return _abilityType;
      }
      set {
        _abilityType = value;
        UpdateIcons ();
      }
    }

	[ContextMenu("Execute")]
	public void UpdateIcons () {
		// If ToSnakeString gives x, the sprites become status_icon_x and status_txt_x.
		string typeName = abilityType.ToSnakeString ();
		_abilityIcon.spriteName = "status_icon_" + typeName;
		_abilityName.spriteName = "status_txt_" + typeName;
	}

	public void SetStatus(Obtero.Const.AbilityType type, int value = -1, bool isOK = false) {
              // Assigning through the property also refreshes both sprites through UpdateIcons.
              abilityType = type;
		if(_value != null) {
      	  // The default value of -1 shows the no-value marker; 0 or more shows the number.
      	  if (value >= 0) {
      	    _noValue.SetActive (false);
            _value.gameObject.SetActive (true);
            _value.SetNumber (value);
      	  }
      	  else {
      	    _noValue.SetActive (true);
            _value.gameObject.SetActive (false);
      	  }
 		}
        _subIcons.spriteName = isOK ? "skillwindow_ability_icon_ok" : "skillwindow_ability_icon_ng";
        _subIcons.MakePixelPerfect();
  }
}
