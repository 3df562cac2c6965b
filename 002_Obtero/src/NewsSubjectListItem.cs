/*
 * News row that switches between a tall layout holding a remote image and a short text-only
 * layout, depending on whether the item has an image name. Background, root widget and collider
 * heights change together, so the tappable area matches the visible size. The sizes are virtual
 * properties so a subclass can change them. While TextureAsSprite fetches from Config.IMAGE_URL
 * plus the name, a loading sprite is shown; OnLoadImageComplete then shows either the texture or
 * an empty placeholder at a fixed size.
 */
using UnityEngine;
using Obtero;

public class NewsSubjectListItem : SubjectListItem
{
	[SerializeField]
	private GameObject _imageRoot;

	[SerializeField]
	private string _loadingSpriteName;
	
	[SerializeField]
	private string _emptySpriteName;
	
	[SerializeField]
	private UITexture _texture;
	
	[SerializeField]
	private UISprite _dummySprite;
	
	private TextureAsSprite _textureAsSprite;
	
	[SerializeField]
	private UISprite _background;
	
	[SerializeField]
	private UIWidget _rootWidget;
	[SerializeField]
	private BoxCollider _rootCollider;

	protected virtual int _hasImageBGHeight { get { return 242; } }
	protected virtual int _noImageBGHeight  { get { return 98;  } }

	protected virtual int _hasImageWidgetHeight { get { return 260; } }
	protected virtual int _noImageWidgetHeight  { get { return 120; } }

	protected virtual Vector2 _imageFixSize { get { return new Vector2(440f, 140f); } }
	protected virtual Vector3 _imageOffset  { get { return new Vector3(15f, -5f, 0f); } }

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		// A wrong parameter type makes the direct cast throw; the null check only catches a null
		// argument.
		var param = (SubjectListItemParam)listItemParam;
		if (param != null)
		{
			var item = param.listItemData;
			if (!string.IsNullOrEmpty(item.imageName))
			{
				_imageRoot.SetActive(true);

				_background.height = _hasImageBGHeight;
				_rootWidget.height = _hasImageWidgetHeight;
				// Only the collider's height changes; its width and depth are kept.
				_rootCollider.size = new Vector3(_rootCollider.size.x, _hasImageWidgetHeight, _rootCollider.size.z);

				_imageRoot.transform.localPosition = _imageOffset;
				_imageRoot.transform.localScale    = Vector3.one;

				LoadImage(param.listItemData.imageName);
			}
			else
			{
				_imageRoot.SetActive(false);

				_background.height = _noImageBGHeight;
				_rootWidget.height = _noImageWidgetHeight;
				_rootCollider.size = new Vector3(_rootCollider.size.x, _noImageWidgetHeight, _rootCollider.size.z);

				// Zero position and zero scale go with the inactive root, so a reused row carries
				// no image offset from an earlier item.
				_imageRoot.transform.localPosition = Vector3.zero;
				_imageRoot.transform.localScale    = Vector3.zero;
			}
		}
	}
	private void LoadImage(string imageName)
	{
		// すでに_textureAsSpriteがついていたら、再利用する(キャッシュ機構はTextureAsSprite内に存在する)
		_textureAsSprite = _texture.GetComponent <TextureAsSprite>();
		
		// The loading sprite is shown and the texture hidden only when the component is first
		// added. A reused row keeps its current texture on screen until the new load completes.
		if (_textureAsSprite == null)
		{
			// 読み込み中のスプライトを指定して
			_dummySprite.spriteName = _loadingSpriteName;
			_dummySprite.MakePixelPerfect();
			_dummySprite.gameObject.SetActive(true);
			
			_texture.mainTexture = null;
			_texture.enabled = false;
			
			_textureAsSprite = _texture.gameObject.AddComponent<TextureAsSprite>();
		}
		_textureAsSprite.Show(Beltelio.Singleton<SceneManager>.Instance, Config.IMAGE_URL + imageName, OnLoadImageComplete);
	}
	
	private void OnLoadImageComplete()
	{
		// A null texture after loading counts as failure: the empty sprite is shown, sized to
		// _imageFixSize, for example 440 by 140.
		if (_textureAsSprite.mainTexture == null)
		{
			_dummySprite.spriteName = _emptySpriteName;
			_dummySprite.MakePixelPerfect();
			_dummySprite.width  = (int)_imageFixSize.x;
			_dummySprite.height = (int)_imageFixSize.y;
			_dummySprite.gameObject.SetActive(true);
		}
		else
		{
			_dummySprite.gameObject.SetActive(false);
			_texture.enabled = true;
			
			// もともと変更が入っていたらリセットをしてみるが、元からのバグの場合はOnLoad以降に変な値になるはず。
			_textureAsSprite.width  = (int)_imageFixSize.x;
			_textureAsSprite.height = (int)_imageFixSize.y;
			// Copying the placeholder's depth puts the loaded image on the layer the placeholder
			// was drawn at.
			_texture.depth = _dummySprite.depth;
			_textureAsSprite.sprite.depth = _dummySprite.depth;
		}
	}
}
