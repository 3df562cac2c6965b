/*
 * Builds a character portrait from a base sprite, sweat and cheek sprites, and the face, eye and
 * mouth parts. `SetUp` loads the character's `CharacterPictureData` from Resources. If it is not
 * there, it loads it from an asset bundle through the scene context and keeps `isLoading` true
 * until that finishes. Both paths end in `UpdateCharacterPictureData`, which applies the atlas,
 * sizes every layer to the base sprite, and lets `FixSize` scale and place all layers together.
 * `expressionType` passes the flip flag and then the expression to the three parts, and `Speak`
 * and `StopSpeaking` drive the mouth.
 */
using UnityEngine;
using Obtero.Assets;
using Beltelio.Scene;
using Beltelio.Assets;
using static Obtero.Const;

/// <summary>
/// キャラクター立ち絵を管理する
/// </summary>
public class CharacterPicture : BaseScript
{
	public const string prefabName = "Prefabs/Talk/CharacterPicture";

	/// <summary>
	/// 立ち絵のサイズ
	/// </summary>
	public enum Size
	{
		Normal,
		Large,
	}

	#region private valiable
	const string _baseSpriteName = "base";
	const string _sweatSpriteName = "sweat";
	const string _cheekSpriteName = "cheek";
	#endregion

	#region serialize field
	[SerializeField]private UISprite	baseSprite;
	[SerializeField]private UISprite	sweatSprite;
	[SerializeField]private UISprite	cheekSprite;
	[SerializeField]private CharacterFace	characterFace;
	[SerializeField]private CharacterEye	characterEye;
	[SerializeField]private CharacterMouth	characterMouth;
	#endregion

	#region field
	bool _isFlip;
	CharacterExpression	_expressionType;
	bool _activeCheek;
	CharacterPictureData _characterPictureData;
	#endregion

	#region properties
	public UISprite GetBaseSprite()
	{
		return baseSprite;
	}

	public int depth
	{
		set
		{
			// Stacks the layers: face above the base, mouth and eye sharing one level, and cheek
			// on top. For example, depth 10 gives face 11, mouth and eye 12, and cheek 13. The
			// sweat sprite's depth is not set here.
			baseSprite.depth = value;
			characterFace.depth = value + 1;
			characterMouth.depth = value + 2;
			characterEye.depth = value + 2;
			cheekSprite.depth = value + 3;
		}
	}

	public Color color
	{
		set
		{
			baseSprite.color = value;
			characterFace.color = value;
			characterMouth.color = value;
			characterEye.color = value;
			cheekSprite.color = value;
		}
	}

	/// <summary>
	/// 表情用
	/// </summary>
	/// <value>The type of the expression.</value>
	public CharacterExpression expressionType
	{
		get
		{
			return _expressionType;
		}
		set
		{
			_expressionType = value;
			// The flip flag is set before each expression because the face and mouth setters use
			// `_isFlip` to choose a mirrored sprite name.
			characterFace.isFlip = _isFlip;
			characterFace.expressionType = value;
			characterEye.isFlip = _isFlip;
			characterEye.expressionType = value;
			characterMouth.isFlip = _isFlip;
			characterMouth.expressionType = value;
		}
	}

	/// <summary>
	/// 照れマークが表示するかどうか
	/// </summary>
	/// <value><c>true</c> if active cheek; otherwise, <c>false</c>.</value>
	public bool activeCheek
	{
		get
		{
			return _activeCheek;
		}
		set
		{
			_activeCheek = value;
			cheekSprite.gameObject.SetActive( _activeCheek );
		}
	}

	public bool isLoading { get; private set; }
	#endregion

	#region public functions
	public override void Init()
	{
		base.Init();
		// `Stop` before `Play` cancels any blink chain that is already pending.
		characterEye.Stop();
		characterEye.Play();
		//最初は口は動かない
		characterMouth.gameObject.SetActive(false);
	}

	public void SetUp( int characterId, Size size,int limitLeft=0, int limitRight=0,bool isFlip=false )
	{
		_isFlip = isFlip;
		// A negative x scale mirrors the whole portrait. `GetDisplaySpriteName` also switches to
		// `_r` sprites where the atlas has them.
		transform.localScale = _isFlip ? new Vector3( -1,1,1 ) : Vector3.one;
		AssetInfo characterAssetInfo = AssetInfo.FromCharacterId(characterId);
		// Resources is tried first, and the asset bundle only when nothing is found there.
		CharacterPictureData resLoaded = Resources.Load<CharacterPictureData>( characterAssetInfo.ResourcesPath );
		if( resLoaded != null )
		{
			UpdateCharacterPictureData( resLoaded, size, limitLeft, limitRight, isFlip );
		}
		else
		{
			IContext context = GetSceneRoot();
			if( context == null )
			{
				Debug.Log("not found parent SceneRoot" );
				// TutorialScene に配置されているキャラクターはSceneRootを持たない
				context = this.GetContext();
			}

			isLoading = true;
			// `isLoading` is cleared before the data is applied. A null `op.Result` is stored, and
			// `UpdateCharacterPictureData` then returns without changing any sprite.
			context.BeginLoad<CharacterPictureData>( characterAssetInfo.AssetBundleName,characterAssetInfo.AssetName )
				.ContinueWith( (op) =>
				              {
									isLoading = false;
									UpdateCharacterPictureData( op.Result, size, limitLeft, limitRight, isFlip );
								}	);
		}
	}

	public void UpdateCharacterPictureData( CharacterPictureData characterPictureData, Size size,int limitLeft, int limitRight,bool isFlip=false )
	{
		// パーツはSpriteの幅と高さがキャラクター間で差が無く、位置だけが異なることを想定している
		_characterPictureData = characterPictureData;

		if( _characterPictureData == null )
		{
			return;
		}

		// For the eye and mouth this goes through the `CharacterParts.atlas` setter, so their
		// sprite names are set too, and the mouth rebuilds its pattern list.
		baseSprite.atlas = characterMouth.atlas = characterEye.atlas = characterFace.atlas = cheekSprite.atlas= sweatSprite.atlas = _characterPictureData.atlas;
		// The face gets no parts data, so `Play` on the face would return at once.
		characterEye.characterPartsData = _characterPictureData.characterEyeData;
		characterMouth.characterPartsData = _characterPictureData.characterMouthData;
		baseSprite.spriteName = CharacterPictureData.GetDisplaySpriteName(baseSprite.atlas,_baseSpriteName,isFlip);
		sweatSprite.spriteName = CharacterPictureData.GetDisplaySpriteName(sweatSprite.atlas,_sweatSpriteName,isFlip);
		cheekSprite.spriteName = CharacterPictureData.GetDisplaySpriteName(cheekSprite.atlas,_cheekSpriteName,isFlip);
		// Only the base sprite takes its size from the atlas. The other layers copy its width and
		// height, which relies on all part sprites having the same size.
		baseSprite.MakePixelPerfect();
		sweatSprite.width = cheekSprite.width = characterFace.sprite.width = characterEye.sprite.width = characterMouth.sprite.width = baseSprite.width;
		sweatSprite.height = cheekSprite.height = characterFace.sprite.height = characterEye.sprite.height = characterMouth.sprite.height = baseSprite.height;
		FixSize( size, limitLeft, limitRight );
	}
	#endregion
	
	#region private functions
	/// <summary>
	/// Large data shown at Normal size is scaled to 0.76 and moved down 123 units. When `limitLeft
	/// &lt; limitRight`, the sprite is then scaled down to fit that range and moved inside it. For
	/// example, edges at -300 and 300 with limits -200 and 200: the width of 600 is greater than
	/// 400, so the scale becomes 2/3 and the edges land exactly on -200 and 200, with no shift
	/// needed.
	/// </summary>
	void FixSize( Size size, int limitLeft,int limitRight )
	{
		Vector3 baseSpriteScale = Vector3.one;
		Vector3 baseSpritePosition = Vector3.zero;
		//画像を切り替えてもサイズが維持されているのを修正
		if( _characterPictureData != null && _characterPictureData.size == CharacterPictureData.Size.Large && size == Size.Normal )
		{
			//通常サイズでもある程度大きく描画される子に対応
			baseSpriteScale = new Vector3( 0.76f, 0.76f, 0.0f );
			baseSpritePosition = new Vector3( 0.0f, -123.0f, 0.0f );
		}
		if( limitLeft < limitRight )
		{
			//描画範囲の中に収まる様に調整する
			//左右範囲外の場合は確実にバランス良くバレない様に描画範囲に収めるのは無理なので、その他のパターン
			Vector4 drawingDimensions = baseSprite.drawingDimensions;
			float areaWidth = limitRight - limitLeft;
			float width = ( drawingDimensions.z - drawingDimensions.x ) * baseSpriteScale.x;
			//奥行きは拡大縮小後を考えない
			if( areaWidth < width )
			{
				// This multiplies all three components, so the 0.76 preset is kept and then
				// reduced further.
				baseSpriteScale *= areaWidth / width;
			}
			//少し面倒くさい実装をしている事に注意（拡大縮小を考慮して位置を動かしてるので）
			float x = drawingDimensions.x * baseSpriteScale.x + baseSpritePosition.x;
			if( x < limitLeft )
			{
				baseSpritePosition += new Vector3( limitLeft - x,0,0 );
			}
			// Here `z` is the right edge from `drawingDimensions`, not depth. After scaling, the
			// width is at most the area, so this shift and the left-edge shift never pull against
			// each other.
			float z = drawingDimensions.z * baseSpriteScale.x + baseSpritePosition.x;
			if( limitRight < z )
			{
				baseSpritePosition += new Vector3( limitRight - z,0,0 );
			}
		}
		
		// All layers share one scale and position so the parts stay lined up with the base.
		baseSprite.transform.localScale = characterMouth.transform.localScale = characterEye.transform.localScale = characterFace.transform.localScale
			= cheekSprite.transform.localScale = sweatSprite.transform.localScale = baseSpriteScale;
		
		baseSprite.transform.localPosition = characterMouth.transform.localPosition = characterEye.transform.localPosition = characterFace.transform.localPosition 
			= cheekSprite.transform.localPosition = sweatSprite.transform.localPosition = baseSpritePosition;
	}

	/// <summary>
	/// 喋る
	/// </summary>
	public void Speak( float time )
	{
		characterMouth.Play( time );
	}

	/// <summary>
	/// 口をとめる
	/// </summary>
	public void StopSpeaking()
	{
		// This only sets a flag. The mouth stops at its next `Open` or `NextPattern` step, not at
		// once.
		characterMouth.isStop = true;
	}
	#endregion
}
