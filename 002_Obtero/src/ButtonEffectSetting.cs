/*
 * Inspector setting that gives a button one effect type.
 */
using UnityEngine;

public class ButtonEffectSetting : MonoBehaviour
{
	public enum EffectType
	{
		None = 0,
		Normal,
		MyPage,
		Town,
	}

	public EffectType effectType;
}
