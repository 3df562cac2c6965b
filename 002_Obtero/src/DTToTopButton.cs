/*
 * Slides a button between a shown and a hidden spot. Setting position to a new value disables the
 * button, tweens it over 0.2 seconds to GetPosition and re-enables it when the tween ends.
 */
using static Obtero.Const;
using UnityEngine;

public class DTToTopButton : GameMainContent
{
	public enum Position
	{
		Show = 1,
		Hide,
	}

	[SerializeField]
	private Button _button;
	public Button button { get { return this._button; } }

	[SerializeField]
	private Vector3 _hidePosition = new Vector3(0f, 65f, 0f);

	[SerializeField]
	private Vector3 _showPosition = new Vector3(0f, -380f, 0f);

	private readonly float _positonChangeDuration = 0.2f;

	/// <summary>
	/// This starts at 0, which is neither Show nor Hide, so GetPosition returns the origin until a
	/// value is set.
	/// </summary>
	private DTToTopButton.Position _position;

	public DTToTopButton.Position position
	{
		get
		{
			return this._position;
		}
		set
		{
			if (this._position != value)
			{
				this._position = value;
				this._button.IsEnabled = false;
				this.TweenToPosition(this._positonChangeDuration, this.GetPosition(), delegate
				{
					this._button.IsEnabled = true;
				}, Holoville.HOTween.EaseType.EaseInOutSine);
			}
		}
	}

	public Vector3 GetPosition()
	{
		// With a safe area both spots move up 20; with the defaults, Show becomes (0, -360, 0).
		Vector3 safeAreaOffset = (!CameraManager.hasSafeArea) ? Vector3.zero : new Vector3(0f, 20f, 0f);
		DTToTopButton.Position position = this._position;
		if (position == DTToTopButton.Position.Show)
		{
			return this._showPosition + safeAreaOffset;
		}
		if (position != DTToTopButton.Position.Hide)
		{
			return Vector3.zero;
		}
		return this._hidePosition + safeAreaOffset;
	}
}
