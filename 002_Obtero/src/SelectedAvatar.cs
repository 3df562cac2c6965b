/*
 * Avatar selection highlight whose depth setter stacks its sprites around a given depth and whose
 * in-tween makes it open out horizontally.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class SelectedAvatar : MonoBehaviour
{
	[SerializeField]
	private UISprite lEffect;

	[SerializeField]
	private UISprite rEffect;

	[SerializeField]
	private UISprite circle;

	[SerializeField]
	private int _depth = 0;

	public int depth
	{
		set
		{
			if (this.lEffect != null)
			{
				// A value of 10 puts both effects at 11 and the circle at 9, one above and one
				// below.
				this.lEffect.depth = value + 1;
			}
			if (this.rEffect != null)
			{
				this.rEffect.depth = value + 1;
			}
			if (this.circle != null)
			{
				this.circle.depth = value - 1;
			}

			this._depth = value;
		}
	}

	/// インアニメーションを再生する
	public void PlayInTween()
	{
		StopCoroutine("CoPlayInTween");
		// Coroutines cannot start on an inactive object, so an inactive highlight skips the tween.
		if (gameObject.activeInHierarchy)
		{
			this.StartCoroutine(this.CoPlayInTween());
		}
	}

	private IEnumerator CoPlayInTween()
	{
		// Finishes any running tween on this transform first, then after one frame flattens x to
		// 0, and a frame later grows back to full scale over 0.2 s.
		HOTween.Complete(this.transform);
		yield return 0;

		this.transform.localScale = new Vector3(0f, 1f, 1f);
		yield return 0;

		HOTween.To(this.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one));
	}

}
