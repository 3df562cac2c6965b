using UnityEngine;
using static Obtero.Const;

/// <summary>
/// Character Parts
/// </summary>
public class CharacterFace : CharacterParts
{
	#region private valiable
	const string _baseSpriteName = "face_";
	#endregion

	#region properties

	/// <summary>
	/// Spriteの拡張子名
	/// </summary>
	/// <value>The sprite name.</value>
	public override string spriteName
	{
		get
		{
			// For example, an expression whose enum value is 2 gives "face_2".
			return _baseSpriteName + ( int )expressionType;
		}
	}

	/// <summary>
	/// 表情用
	/// </summary>
	/// <value>The type of the expression.</value>
	public override Obtero.Const.CharacterExpression expressionType
	{
		get
		{
			return base.expressionType;
		}
		set
		{
			base.expressionType = value;
			// Uses the "_r" variant when flipped and the atlas has one.
			sprite.spriteName = CharacterPictureData.GetDisplaySpriteName( sprite.atlas,spriteName,_isFlip );
		}
	}
	#endregion
}
