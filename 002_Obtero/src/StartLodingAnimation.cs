/*
 * Shows the loading description, an animated loading mark and a percentage label. Both graphics
 * start hidden; Show fades them in over 0.3 seconds and starts the mark's animation, and Hide
 * fades them out and deactivates them once the fade ends.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class StartLodingAnimation : BaseScript
{
	[SerializeField] private ColorObject _description;
	[SerializeField] private ColorObject _loading;
	[SerializeField] private UILabel _progressLabel;

	private float _progress;

	public float progress
	{
		get
		{
			return this._progress;
		}
		set
		{
			this._progress = value;
			// Progress is a fraction, so 0.375 is shown as 37.50/100%.
			this._progressLabel.text = (this._progress * 100f).ToString("0.00") + "/100%";
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The scene file's loading mark carried its Animation.
		if (this._loading.GetComponent<Animation>() == null) this._loading.gameObject.AddComponent<Animation>();
		this._description.gameObject.SetActive(false);
		this._loading.gameObject.SetActive(false);
	}

	public void Show()
	{
		this._description.gameObject.SetActive(true);
		this._loading.gameObject.SetActive(true);

		this._description.alpha = 0f;
		this._loading.alpha = 0f;

		this._description.ChangeAlpha(1f, 0.3f, null, EaseType.Linear);
		this._loading.ChangeAlpha(1f, 0.3f, null, EaseType.Linear);
		this._loading.GetComponent<Animation>().Play();
	}

	public void Hide()
	{
		this._description.ChangeAlpha(0f, 0.3f, null, EaseType.Linear);
		// Only the loading mark's fade deactivates both objects; the two fades share the same
		// length.
		this._loading.ChangeAlpha(0f, 0.3f, () =>
		{
			this._description.gameObject.SetActive(false);
			this._loading.gameObject.SetActive(false);
		}
		, EaseType.Linear);
	}
}
