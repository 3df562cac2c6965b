/*
 * A per-character asset that holds the atlas, a size class, and switches that turn eye and mouth
 * animation on or off for each expression. `GetDisplaySpriteName` picks the mirrored variant of a
 * sprite when there is one.
 */
using System;
using UnityEngine;

/// <summary>
/// キャラクター立ち絵表示情報
/// </summary>
public class CharacterPictureData : ScriptableObject
{
	#region serialize field
	[SerializeField]private Size	_size;
	[SerializeField]private UIAtlas	_atlas;
	[SerializeField]private CharacterPartsData	_characterEyeData;
	[SerializeField]private CharacterPartsData	_characterMouthData;
	#endregion

	#region parameters
	public Size	size
	{
		get
		{
			return _size;
		}
	}
	public UIAtlas	atlas
	{
		get
		{
			return _atlas;
		}
	}
	public CharacterPartsData	characterEyeData
	{
		get
		{
			return _characterEyeData;
		}
	}
	public CharacterPartsData	characterMouthData
	{
		get
		{
			return _characterMouthData;
		}
	}
	#endregion

	#region parameter classes
	/// <summary>
	/// 立ち絵のサイズ
	/// </summary>
	public enum Size
	{
		Normal,
		Large,
	}
	[System.Serializable]
	public class CharacterPartsData
	{
		/// <summary>
		/// Every switch starts as true, so a part animates for every expression unless the asset
		/// turns one off.
		/// </summary>
		public bool normalActive = true;
		public bool joyActive = true;
		public bool sadActive = true;
		public bool angerActive = true;
	}
	#endregion

	#region public functions
	public static string GetDisplaySpriteName( UIAtlas atlas, string name, bool isFlip )
	{
		if( atlas == null || !isFlip )
		{
			return name;
		}
		// For example, "base" with flip becomes "base_r" if the atlas has that sprite, and stays
		// "base" otherwise. With no atlas or no flip the name is returned unchanged.
		string flipName = name + "_r";
		UISpriteData sprite = atlas.GetSprite( flipName );
		return ( sprite != null ? flipName : name );
	}
	#endregion
}
