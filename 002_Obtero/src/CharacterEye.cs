/*
 * Makes the eye sprite blink by toggling its GameObject: while active the sprite covers the eyes,
 * so active means closed. After `Play` reaches `LoopAnimation`, `Open` and `Close` schedule each
 * other with `Invoke`, and `Stop` cancels both so that only one chain runs at a time.
 */
using UnityEngine;

/// <summary>
/// Character eye.
/// </summary>
public class CharacterEye : CharacterParts
{
	#region properties
	/// <summary>
	/// Spriteの拡張子名
	/// </summary>
	/// <value>The name of the sprite.</value>
	public override string spriteName
	{
		get
		{
			return "eye";
		}
	}

	public override Obtero.Const.CharacterExpression expressionType
	{
		get
		{
			return base.expressionType;
		}
		set
		{
			base.expressionType = value;
			Stop();
			Play();
			// The eye is left hidden, so a new expression starts with the eyes open. If `Play`
			// skipped the loop because this expression is switched off, the eye stays open.
			gameObject.SetActive( false );
		}
	}
	#endregion

	#region public functions
	public override void Init()
	{
		base.Init();
	}
	#endregion

	#region private functions
	protected override void LoopAnimation( float time )
	{
		base.LoopAnimation( time );
		Open();
	}
	/// <summary>
	/// 目を閉じる
	/// </summary>
	void Close()
	{
		gameObject.SetActive( true );
		Invoke( "Open", 0.1f );
	}
	/// <summary>
	/// 目を開ける
	/// </summary>
	void Open()
	{
		gameObject.SetActive( false );
		// The eyes stay open for a random 0.8 to 2.0 seconds, then `Close` shows the sprite for
		// 0.1 seconds.
		Invoke( "Close", UnityEngine.Random.Range( 0.8f,2.0f ) );
	}

	/// <summary>
	/// アニメーション停止
	/// </summary>
	public override void Stop()
	{
		base.Stop();
		CancelInvoke( "Close" );
		CancelInvoke( "Open" );
	}
	#endregion
}
