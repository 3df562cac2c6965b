using Beltelio;
using Obtero;
using UnityEngine;

/// <summary>
/// ミニゲーム・ピッチングUIコントローラ
/// </summary>
public class MiniGamePitchingUIController : MiniGameUIController
{
	/// <summary>
	/// 打ったときのオノマトペ
	/// </summary>
	[SerializeField]
	private MiniGameOnomatope	    _onomatopeHit;

	/// <summary>
	/// ボールのときのオノマトペ
	/// </summary>
	[SerializeField]
	private MiniGameOnomatope	    _onomatopeBall;

	/// <summary>
	/// ストライクのときのオノマトペ
	/// </summary>
    [SerializeField]
	private MiniGameOnomatope	    _onomatopeStrike;

	/// <summary>
	/// その球の速さ表示
	/// </summary>
	[SerializeField]
	private	MiniGameBallStatus		_ballStatus;

	/// <summary>
	/// 打ったときのオノマトペの表示
	/// </summary>
	public void ShowOnomatopeHit()
	{
		// Activated before Play so the onomatopoeia is visible when it starts.
		_onomatopeHit.gameObject.SetActive( true );
		_onomatopeHit.Play();
	}

	/// <summary>
	/// ストライクのときのオノマトペの表示
	/// </summary>
	public void ShowOnomatopeStrike()
	{
		_onomatopeStrike.gameObject.SetActive( true );
		_onomatopeStrike.Play();
	}

	/// <summary>
	/// ボールのときのオノマトペの表示
	/// </summary>
    public void ShowOnomatopeBall()
	{
		_onomatopeBall.gameObject.SetActive( true );
		_onomatopeBall.Play();
	}

	/// <summary>
	/// その球の速さ表示
	/// </summary>
	public void ShowBallStatus( Obtero.Const.ThrowType type )
	{
		// Shows the speed panel for the pitch type.
		_ballStatus.Show( type );
	}

	/// <summary>
	/// その球の速さ非表示
	/// </summary>
	public void HideBallStatus()
	{
		_ballStatus.Hide();
	}
}
