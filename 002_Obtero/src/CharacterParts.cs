/*
 * Base class for the face, eye and mouth layers, each wrapping one `UISprite`. Its setters pass
 * atlas, depth and colour straight to the sprite. After the atlas changes it assigns the virtual
 * `spriteName`, so each subclass picks its own sprite. `Play` checks the per-expression switches
 * in `characterPartsData` before calling the subclass's `LoopAnimation`. `Stop` is the hook where
 * subclasses cancel their scheduled callbacks.
 */
using static Obtero.Const;

using UnityEngine;

/// <summary>
/// Character Parts
/// </summary>
public class CharacterParts : Beltelio.Scene.BaseScript
{
	#region public valiable
	public UISprite sprite;
	#endregion

	#region public valiable
	[HideInInspector]
	public	CharacterPictureData.CharacterPartsData	characterPartsData;
	#endregion

	#region private valiable
	protected bool _isFlip;
	CharacterExpression	_expressionType = CharacterExpression.Normal;
	#endregion

	#region properties
	public bool isFlip
	{
		set{ _isFlip = value; }
	}

	/// <summary>
	/// Spriteを持つオブジェクトのAtlas名
	/// </summary>
	/// <value>The atlas.</value>
	public virtual UIAtlas atlas
	{
		set
		{
			sprite.atlas = value;
			// The name is read after the atlas is set, so a subclass can build it from the new
			// atlas, as the mouth does with its pattern list.
			sprite.spriteName = spriteName;
		}
	}

	/// <summary>
	/// Spriteを持つオブジェクトのDepth
	/// </summary>
	/// <value>The depth.</value>
	public int depth
	{
		set
		{
			sprite.depth = value;
		}
	}
	/// <summary>
	/// Spriteの拡張子名
	/// </summary>
	/// <value>The sprite name.</value>
	public virtual string spriteName
	{
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Spriteの色
	/// </summary>
	/// <value>The color.</value>
	public Color color
	{
		set
		{
			sprite.color = value;
		}
	}

	/// <summary>
	/// 表情用
	/// </summary>
	/// <value>The type of the expression.</value>
	public virtual CharacterExpression expressionType
	{
		get
		{
			return _expressionType;
		}
		set
		{
			_expressionType = value;
		}
	}
	#endregion

	#region public functions
	public override void Init()
	{
		base.Init();
	}
	/// <summary>
	/// The default of -1 reaches `LoopAnimation` unchanged. The mouth treats -1 as no time limit.
	/// </summary>
	public void Play( float time = -1 )
	{
		//表情が無効に設定されている場合はアニメーションを再生しない
		if( characterPartsData == null )
		{
			// Without data nothing animates. `CharacterPicture` sets data only for the eye and the
			// mouth.
			return;
		}
		switch( expressionType )
		{
		case CharacterExpression.Normal:
			if(!characterPartsData.normalActive)	{	return ;	}
			break;
		case CharacterExpression.Joy:
			if(!characterPartsData.joyActive)		{	return ;	}
			break;
		case CharacterExpression.Anger:
			if(!characterPartsData.angerActive)		{	return ;	}
			break;
		case CharacterExpression.Sad:
			if(!characterPartsData.sadActive)		{	return ;	}
			break;
		// Any expression other than these four plays without a check.
		default:
			break;
		}
		LoopAnimation( time );
	}

	/// <summary>
	/// 子クラス用
	/// </summary>
	/// <param name="time">Time.</param>
	protected virtual void LoopAnimation( float time )
	{
	}

	/// <summary>
	/// アニメーション停止
	/// </summary>
	public virtual void Stop()
	{
	}
	#endregion
}
