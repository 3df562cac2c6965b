/*
 * Wraps one instance of a generic bone-animated player avatar for the checker grid. Init
 * instantiates the avatar under this object and rebuilds its atlas texture from PNG part images
 * found in a design folder. It also records each animation clip name along with its base speed.
 * The rest of the class plays the avatar, scales its speed, hides bones and positions it, using
 * indexes into those lists. While the fat figure flag is set, LateUpdate shifts the listed bones,
 * and a click forwards the current animation index to the callback set by SetOnClick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AvatarCheckerAvatar : MonoBehaviour
{
	public delegate void OnAvatarClick(int animationIndex);

	[SerializeField]
	private SmoothMoves.TextureAtlas _playerAvatarAtlas;

	[SerializeField]
	private GameObject _playerAvatarGenericPrefab;

	[SerializeField]
	private AvatarAnimationBoneOffsets _playerBoneOffsetFat;

	private GameObject _avatar;

	private SmoothMoves.BoneAnimation _boneAnimation;

	private List<float> _animationSpeeds;

	private List<string> _animationNames;

	private int _animationIndex;

	private bool _avatarFigureFat;

	/// <summary>
	/// Matches the 160-unit cell width used by AvatarChecker's grid layout.
	/// </summary>
	private Vector3 _colliderSize = new Vector3(160f, 240f, 0f);

	private OnAvatarClick _onAvatarClick;

	/// <summary>
	/// Resolves to design/img_parts/avatar_checker/ under the parent directory of
	/// Application.dataPath.
	/// </summary>
	private readonly string _imagePath = Directory.GetParent(Application.dataPath) + "/design/img_parts/avatar_checker/";

	public void Init(UIWidget targetWidget, string name = "")
	{
		GameObject avatar = UnityEngine.Object.Instantiate(this._playerAvatarGenericPrefab);
		// Parenting and component lookup come first, because the atlas rebuild and the animation
		// setup both use _avatar and _boneAnimation.
		this._avatar = this.InitAvatarInstance(avatar, targetWidget);
		this._boneAnimation = avatar.GetComponent<SmoothMoves.BoneAnimation>();
		if (name != string.Empty)
		{
			this._avatar.name = name;
		}
		this.ChangeAtlasTexture();
		this.InitAnimations();
	}

	public void LateUpdate()
	{
		// LateUpdate runs after the Animation component has posed the bones for the frame, so the
		// offsets are applied on top of this frame's pose.
		if (this._avatar != null && this._avatarFigureFat)
		{
			this.SetBoneOffsets();
		}
	}

	public string GetAnimatinName()
	{
		return this._animationNames[this._animationIndex];
	}

	public int GetAnimationIndex()
	{
		return this._animationIndex;
	}

	public int GetAnimationCount()
	{
		return this._animationNames.Count;
	}

	public void SetAnimationIndex(int index)
	{
		this._animationIndex = index;
		// The index must lie within the lists filled by InitAnimations.
		this._avatar.GetComponent<Animation>().Play(this._animationNames[index]);
	}

	public void ChangeBones(Dictionary<string, bool> bones)
	{
		foreach (KeyValuePair<string, bool> bone in bones)
		{
			this._boneAnimation.HideBone(bone.Key, bone.Value);
		}
	}

	public void SetFigureFat(bool figureFat)
	{
		this._avatarFigureFat = !this._avatarFigureFat;
	}

	public void SetAnimationSpeed(float scale)
	{
		// The speed is always the stored base times the scale, so repeated calls don't compound: a
		// base of 1.5 with a scale of 2 gives 3.
		float baseSpeed = this._animationSpeeds[this._animationIndex];
		string animationName = this._animationNames[this._animationIndex];
		this._avatar.GetComponent<Animation>()[animationName].speed = baseSpeed * scale;
	}

	public void SetPosition(Vector3 inPosition)
	{
		this._avatar.transform.localPosition = inPosition;
		BoxCollider boxCollider = this.GetComponent<BoxCollider>();
		// The avatar child is moved, while the collider on this object is centred 100 units higher
		// to cover the figure.
		boxCollider.center = new Vector3(inPosition.x, inPosition.y + 100f, inPosition.z);
		boxCollider.size = this._colliderSize;
	}

	public void ChangeAtlasTexture()
	{
		// Paths, loaded textures and pixel rects all stay index-aligned with the atlas's
		// texturePaths and uvs, so entry i in each list describes the same part.
		List<string> imagePaths = this.GetImagePaths(this._playerAvatarAtlas.texturePaths);
		List<Texture2D> textures = this.GetTextures(imagePaths);
		List<Rect> rectsForAtlasTexture = this.GetRectsForAtlasTexture(this._playerAvatarAtlas);
		Texture2D atlasTexture = this.GetAtlasTexture(this._playerAvatarAtlas, textures, rectsForAtlasTexture);
		this.SetMaterial(atlasTexture);
	}

	public void OnClick()
	{
		int animationIndex = this.GetAnimationIndex();
		this._onAvatarClick(animationIndex);
	}

	public void SetOnClick(OnAvatarClick onAvatarClick)
	{
		this._onAvatarClick = onAvatarClick;
	}

	private void InitAnimations()
	{
		this._animationNames = new List<string>();
		this._animationSpeeds = new List<float>();
		// Names come from the prefab's Animation, but speeds are read by name from the instance,
		// so both lists share one index order.
		foreach (AnimationState item in this._playerAvatarGenericPrefab.GetComponent<Animation>())
		{
			this._animationNames.Add(item.name);
			this._animationSpeeds.Add(this._avatar.GetComponent<Animation>()[item.name].speed);
		}
	}

	private GameObject InitAvatarInstance(GameObject avatar, UIWidget targetWidget)
	{
		avatar.name = "playerAvatarGeneric";
		// This object sits under the target widget and the avatar sits under this object, both at
		// zero offset and unit scale.
		base.transform.parent = targetWidget.transform;
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = Vector3.one;
		Transform transform = avatar.transform;
		transform.parent = base.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		Animation avatarAnimation = avatar.GetComponent<Animation>();
		avatarAnimation.playAutomatically = true;
		avatarAnimation.wrapMode = WrapMode.Loop;
		RenderQueueAdjuster renderQueueAdjuster = base.gameObject.AddComponent<RenderQueueAdjuster>();
		renderQueueAdjuster.targetWidget = targetWidget;
		base.gameObject.AddComponent<UIButton>();
		return avatar;
	}

	private void SetMaterial(Texture2D atlasTexture)
	{
		Material material = this._playerAvatarAtlas.material;
		Material mat = new Material(material)
		{
			mainTexture = atlasTexture
		};
		// Restoring first puts the atlas's original material back, so SwapMaterial still finds it
		// after an earlier swap.
		this._boneAnimation.RestoreOriginalMaterials();
		this._boneAnimation.SwapMaterial(material, mat);
	}

	private string GetImagePath(string inPath)
	{
		string fileName = Path.GetFileName(inPath);
		string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
		// If the folder is missing, it is created and the atlas's own path is kept.
		if (!Directory.Exists(this._imagePath))
		{
			Directory.CreateDirectory(this._imagePath);
			return inPath;
		}
		// Takes the first PNG whose name starts with the part's file name without its extension;
		// if there is none, the original path is used.
		string[] files = Directory.GetFiles(this._imagePath, fileNameWithoutExtension + "*.png");
		if (files.Length > 0)
		{
			Debug.Log(files[0]);
			return files[0];
		}
		return inPath;
	}

	private List<string> GetImagePaths(List<string> inPaths)
	{
		List<string> list = new List<string>();
		foreach (string inPath in inPaths)
		{
			string imagePath = this.GetImagePath(inPath);
			list.Add(imagePath);
		}
		return list;
	}

	private Texture2D GetTexture(string inPath)
	{
		byte[] data = File.ReadAllBytes(inPath);
		// LoadImage resizes the 1x1 placeholder to the image's own size.
		Texture2D texture2D = new Texture2D(1, 1);
		texture2D.LoadImage(data);
		return texture2D;
	}

	private List<Texture2D> GetTextures(List<string> inPaths)
	{
		List<Texture2D> list = new List<Texture2D>();
		foreach (string inPath in inPaths)
		{
			Texture2D texture = this.GetTexture(inPath);
			list.Add(texture);
		}
		return list;
	}

	private Rect GetRectForAtlasTexture(Rect inRect, int inWidth, int inHeight)
	{
		// UVs are fractions of the atlas size; for example, an xMin of 0.25 on a 1024-wide atlas
		// gives pixel 256.
		return new Rect
		{
			xMin = inRect.xMin * (float)inWidth,
			xMax = inRect.xMax * (float)inWidth,
			yMin = inRect.yMin * (float)inHeight,
			yMax = inRect.yMax * (float)inHeight
		};
	}

	private List<Rect> GetRectsForAtlasTexture(SmoothMoves.TextureAtlas textureAtlas)
	{
		List<Rect> list = new List<Rect>();
		int width = textureAtlas.material.mainTexture.width;
		int height = textureAtlas.material.mainTexture.height;
		foreach (Rect uv in textureAtlas.uvs)
		{
			Rect rectForAtlasTexture = this.GetRectForAtlasTexture(uv, width, height);
			list.Add(rectForAtlasTexture);
		}
		return list;
	}

	private Texture2D GetAtlasTexture(SmoothMoves.TextureAtlas inTextureAtlas, List<Texture2D> inTextures, List<Rect> inRects)
	{
		Texture2D clearTexture = this.GetClearTexture(inTextureAtlas);
		for (int i = 0; i < inTextures.Count; i++)
		{
			Texture2D texture2D = inTextures[i];
			Rect inRect = inRects[i];
			Color[] pixels = texture2D.GetPixels();
			// A one-pixel texture has its block shrunk to 1 by 1 so the block matches the size of
			// the pixel array.
			if (pixels.Length == 1)
			{
				inRect.width = 1f;
				inRect.height = 1f;
			}
			clearTexture.SetPixels((int)Math.Floor(inRect.xMin), (int)Math.Floor(inRect.yMin), (int)Math.Floor(inRect.width), (int)Math.Floor(inRect.height), pixels);
		}
		// A single Apply after all parts are written uploads the combined pixels.
		clearTexture.Apply();
		return clearTexture;
	}

	private Texture2D GetClearTexture(SmoothMoves.TextureAtlas inTextureAtlas)
	{
		int width = inTextureAtlas.material.mainTexture.width;
		int height = inTextureAtlas.material.mainTexture.height;
		// The texture starts fully transparent, so atlas areas that no part covers stay clear.
		Texture2D texture2D = new Texture2D(width, height, TextureFormat.ARGB32, false);
		Color[] clearPixels = new Color[width * height];
		for (int i = 0; i < clearPixels.Length; i++)
		{
			clearPixels[i] = Color.clear;
		}
		texture2D.SetPixels(clearPixels);
		return texture2D;
	}

	private void SetBoneOffsets()
	{
		string animationName = this._animationNames[this._animationIndex];
		float length = this._avatar.GetComponent<Animation>()[animationName].length;
		bool noBoneAnimation = this._boneAnimation == null;
		bool notPlaying = !this._avatar.GetComponent<Animation>().isPlaying;
		// Truncating the length also skips clips shorter than one second; a length of 0.8 becomes
		// 0.
		bool noLength = (int)length == 0;
		if (noBoneAnimation || notPlaying || noLength)
		{
			return;
		}
		foreach (AvatarAnimationBoneOffset offset in this._playerBoneOffsetFat.offsets)
		{
			Transform boneTransform = this._boneAnimation.GetBoneTransform(offset.boneName);
			if (!(boneTransform == null))
			{
				// Animations whose names end in Front add the offset, those ending in Back
				// subtract it, and any other name leaves the bone unchanged.
				if (animationName.EndsWith("Front"))
				{
					boneTransform.localPosition += offset.offset;
				}
				else if (animationName.EndsWith("Back"))
				{
					boneTransform.localPosition -= offset.offset;
				}
			}
		}
	}
}
