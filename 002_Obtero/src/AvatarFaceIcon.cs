/*
 * Draws an avatar face icon from three NGUI sprites sharing one atlas, naming each sprite from ids
 * in PlayerAvatarAnimationData; the static builders expose the same naming scheme.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero.Models.Data;



public class AvatarFaceIcon : MonoBehaviour
{
	/// <summary>
	/// Any face outside this list falls back to Normal with a warning.
	/// </summary>
	public static readonly List<BaseAvatarAnimation.Face> enabledFaces = new List<BaseAvatarAnimation.Face>()
		{
			BaseAvatarAnimation.Face.Normal,
			BaseAvatarAnimation.Face.Smiley,
			BaseAvatarAnimation.Face.Sad,
			BaseAvatarAnimation.Face.Angry
		};


	[SerializeField]
	private UISprite _faceSprite;

	[SerializeField]
	private UISprite _headSprite;

	[SerializeField]
	private UISprite _capSprite;

	/// <summary>
	/// Null data leaves all three sprites as they were.
	/// </summary>
	public void SetUp(UIAtlas atlas, PlayerAvatarAnimationData data, BaseAvatarAnimation.Face face = BaseAvatarAnimation.Face.Normal)
    {
		if (data == null) return;

		_headSprite.atlas = atlas;
		_headSprite.spriteName = GetHeadSpriteName(data.avatarId, data.capId);
		_headSprite.MarkAsChanged();

		if (!enabledFaces.Contains(face))
		{
			Debug.LogWarning("unsupported face:" + face.ToString());
			face = BaseAvatarAnimation.Face.Normal;
		}
		_faceSprite.atlas = atlas;
		_faceSprite.spriteName = GetFaceSpriteName(data.avatarId, data.glassesId, face);
		_faceSprite.MarkAsChanged();
		
		if (data.capId != 70000) 	// 70000:帽子無し
		{
			_capSprite.atlas = atlas;
			_capSprite.gameObject.SetActive(true);
			_capSprite.spriteName = GetCapSpriteName(data.capId, data.emblemId);
			_capSprite.MarkAsChanged();
		}
		else
		{
			_capSprite.gameObject.SetActive(false);
		}  
    }

	/// <summary>
	/// For example, avatarId 3 and glassesId 5 give face_3_5_ followed by the face's enum number.
	/// </summary>
	public static string GetFaceSpriteName(int avatarId, int glassesId, BaseAvatarAnimation.Face face = BaseAvatarAnimation.Face.Normal)
	{
		return String.Format("face_{0}_{1}_{2}", avatarId, glassesId, (int)face);
	}
	public static string GetHeadSpriteName(int avatarId, int capId)
	{
		// Same sentinel as SetUp. bool formats as True or False, so avatarId 3 with capId 70000
		// gives head_3_False.
		var hasCap = capId != 70000;
		return String.Format("head_{0}_{1}", avatarId, hasCap);
	}
	/// <summary>
	/// For example, capId 12 and emblemId 4 give cap_12_4.
	/// </summary>
	public static string GetCapSpriteName(int capId, int emblemId)
	{
		return String.Format("cap_{0}_{1}", capId, emblemId);
	}
}
