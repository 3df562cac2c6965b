/*
 * Holds a serialized reference to one tap-effect item.
 */
using UnityEngine;
using DG.Tweening;

public class AbilityUpTapEffect : Beltelio.Scene.BaseScript
{
	[SerializeField]
	AbilityUpTapEffectItem _items;
}
