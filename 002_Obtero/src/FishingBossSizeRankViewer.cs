/*
 * Shows one ranking row: the new rank, and the size before and after. A new icon and highlight
 * colours appear where these changed. Setup decides the colours and whether a rank change
 * happened, Play stamps the icon when it did, and Complete jumps to the final state. The after
 * rank must be non-null; a missing before rank counts as a change.
 */
using System.Collections;
using UnityEngine;

public class FishingBossSizeRankViewer : MonoBehaviour
{
	[SerializeField]
	private FixedImageNumber _rankAfter;

	[SerializeField]
	private Color _rankNormalColor;

	[SerializeField]
	private Color _rankNewColor;

	[SerializeField]
	private StampAnimation _newIcon;

	[SerializeField]
	private NumberImage _sizeBefore;

	[SerializeField]
	private NumberImage _sizeAfter;

	[SerializeField]
	private Color _sizeNormalColor;

	[SerializeField]
	private Color _sizeNewColor;

	[SerializeField]
	private ColorObject _afterSizeColorObject;

	private bool _hasRankChange;

	public bool isPlaying
	{
		get;
		private set;
	}

	public void Setup(FishingBossSizeRanking.Rank before, FishingBossSizeRanking.Rank after)
	{
		// E.g. before rank 5 and after rank 3 gives a change, so the row uses the new colour and
		// plays the icon.
		this._hasRankChange = (before == null || (before != null && before.rank != after.rank));
		Color color = (!this._hasRankChange) ? this._rankNormalColor : this._rankNewColor;
		this._rankAfter.Set(after.rank);
		this._rankAfter.SetColor(color);
		this._newIcon.Setup();
		this._newIcon.gameObject.SetActive(false);
		string text = Localization.instance.Get("fishing_size_format");
		// Without a before value, a row of dashes stands in for the earlier size.
		string beforeSizeText = (before != null) ? string.Format(text, before.size) : "-----";
		this._sizeBefore.SetNumberFormat(beforeSizeText);
		this._sizeBefore.color = this._sizeNormalColor;
		string afterSizeText = string.Format(text, after.size);
		this._sizeAfter.SetNumberFormat(afterSizeText);
		this._afterSizeColorObject.UpdateWidgets();
		// Size change is judged separately from rank change, so a row can have an unchanged rank
		// colour but a new size colour.
		bool sizeChanged = before == null || (before != null && before.size != after.size);
		this._afterSizeColorObject.color = ((!sizeChanged) ? this._sizeNormalColor : this._sizeNewColor);
	}

	public void Play()
	{
		this.isPlaying = true;
		base.StartCoroutine(this.CoPlay());
	}

	/// <summary>
	/// Stamps the icon only on a rank change, waits for it, then pauses 0.1 s before clearing
	/// isPlaying.
	/// </summary>
	private IEnumerator CoPlay()
	{
		if (this._hasRankChange)
		{
			this._newIcon.gameObject.SetActive(true);
			this._newIcon.Play();
			while (this._newIcon.isPlaying)
			{
				yield return 0;
			}
		}
		yield return new WaitForSeconds(0.1f);
		this.OnPlayComplete();
		yield break;
	}

	/// <summary>
	/// Leaves the icon visible exactly when the rank changed.
	/// </summary>
	public void Complete()
	{
		base.StopAllCoroutines();
		this._newIcon.Complete();
		this._newIcon.gameObject.SetActive(this._hasRankChange);
		this.OnPlayComplete();
	}

	private void OnPlayComplete()
	{
		this.isPlaying = false;
	}
}
