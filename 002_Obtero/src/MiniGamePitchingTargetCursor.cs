using Beltelio;
using Beltelio.Scene;
using Obtero;
using UnityEngine;

/// <summary>
/// ミニゲーム・ピッチングのターゲットカーソル
/// </summary>
public class MiniGamePitchingTargetCursor : BaseScript
{
	/// <summary>
	/// カーソル
	/// </summary>
	[SerializeField]
	private Transform		_targetCursor;

	/// <summary>
	/// ボールのターゲット：水平方向
	/// </summary>
	[SerializeField]
	private Transform		_ballHorizon;

	/// <summary>
	/// ボールのターゲット：垂直方向
	/// </summary>
	[SerializeField]
	private Transform		_ballVertical;

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		_targetCursor.gameObject.SetActive( true );
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		_targetCursor.gameObject.SetActive( false );
	}

	/// <summary>
	/// LateUpdate lets the cursor follow this frame's ball motion after the animations move it.
	/// </summary>
	void LateUpdate()
	{
		if ( this._targetCursor.gameObject.activeSelf ) {
			// Cursor at a tenth of the ball offsets; e.g. x 200, y -80 gives (20, -8).
			_targetCursor.localPosition = new Vector3( _ballHorizon.localPosition.x * 0.1f, _ballVertical.localPosition.y * 0.1f, 0f );
		}
	}
}
