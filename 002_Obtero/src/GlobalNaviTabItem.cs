/*
 * Moves each configured transform to its selected or unselected local Y when the tab's selection
 * changes, using a 0.1 second ease-out cubic tween that keeps X and Z as they are; null entries in
 * the parameter array are skipped.
 */
using UnityEngine;
using Holoville.HOTween;

public class GlobalNaviTabItem : TabItemImage
{
	[System.Serializable]
	public class AnimationParam
	{
		public Transform moveRoot;
		public float selectedY;
		public float unselectedY;
	}

	[SerializeField]
	private AnimationParam[] _params;

	private const EaseType EASE_SELECTED = EaseType.EaseOutCubic;
	private const EaseType EASE_UNSELECTED = EaseType.EaseOutCubic;
	private const float DURATION = 0.1f;

	public override void Select(bool isSelect)
	{
		base.Select(isSelect);
		foreach (var item in _params)
		{
			if (item == null) continue;

			var y = isSelect ? item.selectedY : item.unselectedY;
			var moveRoot = item.moveRoot;
			var ease = isSelect ? EASE_SELECTED : EASE_UNSELECTED;
			var position = new Vector3(moveRoot.localPosition.x, y, moveRoot.localPosition.z);
			HOTween.To(moveRoot, DURATION, new TweenParms().Prop("localPosition", position).Ease(ease));
		}
	}
}
