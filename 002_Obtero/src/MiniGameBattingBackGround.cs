/*
 * Animates the batting background for each at-bat result and lays out its two clouds to match.
 * Awake captures the local transforms of the town, ground and white line so that Reset can put
 * them back. Play resets, plays the result's background clip unless the result is a Miss, and then
 * places the clouds for the result's direction.
 */
using UnityEngine;

public class MiniGameBattingBackGround : MiniGameBackGround {

	#region useable
	[SerializeField]
	private Transform _town;
	[SerializeField]
	private Transform _ground;
	[SerializeField]
	private Transform _whiteLine;

	[SerializeField]
	private Transform _cloud1;
	[SerializeField]
	private Transform _cloud2;
	#endregion


	/// <summary>
	/// Captured once in Awake, before any clip has moved these transforms, and written back by
	/// Reset.
	/// </summary>
	private Vector3 _townDefaultPosition;
	private Vector3 _townDefaultScale;
	private Vector3 _groundDefaultPosition;
	private Vector3 _whiteLineDefaultPosition;
	private Vector3 _whiteLineDefaultScale;

    public override void Awake()
    {
        base.Awake();
		this._townDefaultPosition = this._town.localPosition;
		this._townDefaultScale = this._town.localScale;
		this._groundDefaultPosition = this._ground.localPosition;
		this._whiteLineDefaultPosition = this._whiteLine.localPosition;
		this._whiteLineDefaultScale = this._whiteLine.localScale;
    }

	public void Play(MiniGameAnimationController.ActionResultType resultType) {
        this.Reset();
		if (resultType == MiniGameAnimationController.ActionResultType.Miss) {
		} else {
			this._animation.Play(string.Format("EventBattingBg{0}Animation", resultType));
		}

		this.SetPosition (resultType);
    }

	/// <summary>
	/// Left results move the first cloud further left, and right results move both clouds right.
	/// Centre, None and every other result, including the precision and weak home runs, use the
	/// centre layout.
	/// </summary>
	private void SetPosition(MiniGameAnimationController.ActionResultType resultType) {
		switch(resultType) {
			case MiniGameAnimationController.ActionResultType.HitCenter:
			case MiniGameAnimationController.ActionResultType.HomerunCenter:
				this._cloud1.localPosition = new Vector3 (-238f, 83f, 0f);
				this._cloud2.localPosition = new Vector3 (269f, 51f, 0f);
				break;
			case MiniGameAnimationController.ActionResultType.HitLeft:
			case MiniGameAnimationController.ActionResultType.HomerunLeft:
				this._cloud1.localPosition = new Vector3 (-419f, 83f, 0f);
				this._cloud2.localPosition = new Vector3 (269f, 51f, 0f);
				break;
			case MiniGameAnimationController.ActionResultType.HitRight:
			case MiniGameAnimationController.ActionResultType.HomerunRight:
				this._cloud1.localPosition = new Vector3 (-156f, 83f, 0f);
				this._cloud2.localPosition = new Vector3 (420f, 51f, 0f);
				break;

			default:
				this._cloud1.localPosition = new Vector3 (-238f, 83f, 0f);
				this._cloud2.localPosition = new Vector3 (269f, 51f, 0f);
				break;
		}
	}

    public override void ShowWin()
    {
        this._animation.Play("MiniGameBgWinAnimation");
    }

    /// <summary>
    /// Ends with the None layout, which Play then overwrites with the result's own layout.
    /// </summary>
    public override void Reset()
    {
		this._town.localPosition = this._townDefaultPosition;
		this._town.localScale = this._townDefaultScale;
		this._ground.localPosition = this._groundDefaultPosition;
		this._whiteLine.localPosition = this._whiteLineDefaultPosition;
		this._whiteLine.localScale = this._whiteLineDefaultScale;
		this.SetPosition (MiniGameAnimationController.ActionResultType.None);
    }
}
