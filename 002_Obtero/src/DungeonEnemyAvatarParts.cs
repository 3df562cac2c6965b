/*
 * Binds one avatar part's UISprite to an atlas sprite named from the avatar id and this part's
 * name, sized as a square.
 */
using UnityEngine;

using Beltelio;
using Obtero.Assets;

public class DungeonEnemyAvatarParts : MonoBehaviour
{

    [SerializeField] private bool _isReverse;
    [SerializeField] private string _partsName = string.Empty;
    private UITexture _texture;
    private UISprite _sprite;

    public void Format()
    {
        if (_texture != null)
        {
            _texture.mainTexture = null;
            Destroy(_texture);
        }

        if (_sprite != null)
        {
            _sprite.atlas = null;
        }
    }

    public void SetUpWithAssetBundle(UIAtlas atlas, int id, int depth, int spriteScale)
    {
        // An existing UISprite is reused; one is added only when absent.
        _sprite = GetComponent<UISprite>();
        if (_sprite == null)
        {
            _sprite = gameObject.AddComponent<UISprite>();
        }

        if (_sprite == null)
        {
            UnityEngine.Debug.LogError("沒有UISprite Component ");
            return;
        }

        _sprite.depth = depth;
        _sprite.atlas = atlas;
        // Example: id 25 and part name head give 25_head, which must exist in the atlas.
        _sprite.spriteName = string.Format("{0}_{1}", id, _partsName);

        AfterSetSprite(depth, spriteScale);
    }

    void AfterSetSprite(int depth, int spriteScale)
    {
        _sprite.depth = depth;
        // Width and height both take spriteScale, so every part is square.
        _sprite.width = spriteScale;

        if(_isReverse)
        {
        }

        _sprite.height = spriteScale;
    }
}
