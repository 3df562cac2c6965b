/*
 * One page of the collection item strip. Icons come from a private sprite pool and are kept in two
 * parallel lists of sprites and their items, oldest first. CoSet builds the pool and lays out the
 * page parameter's items, the last item landing in the start slot. CreateNewIcon always places an
 * icon in the start slot, one step left of where MoveIconsRight moves the previous start-slot
 * icon. DeleteOldIcon drops the oldest icon once there are more than five. Format destroys the
 * pool, so CoSet must run again before the page is reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Assets;
using Beltelio.Util;
using Holoville.HOTween;

public class CollectionItemPageContent : PageContent 
{
    [SerializeField]
    UISprite _iconPrefab;
    SpritePool _iconSpritePool;

    /// <summary>
    /// Layout in local units: the start slot is (-110, 0), each further icon sits 55 to the right,
    /// and five icons fit before the oldest is dropped.
    /// </summary>
    const int _initIconX = -110;
    const int _initIconY = 0;
    const int _iconDisplayNum = 5;
    const int _iconWidth = 55;
    const int _iconDepth = 1;

    List<UISprite> _iconSprites = new List<UISprite>();
    public List<UISprite> iconSprites
    {
        get { return _iconSprites; }
    }

    /// <summary>
    /// Parallel to _iconSprites: index i holds the item that sprite i shows, so both lists are
    /// always added to and removed from together.
    /// </summary>
    List<ItemData> _itemDatas = new List<ItemData>();

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// アイコンを並べて表示するときの左上の座標をスクリーン座標に変えて取得する
    /// </summary>
    /// <returns></returns>
    public Vector3 GetLeftTopPosition()
    {
        float x = _initIconX;
        float y = _initIconY;
        float z = 0;
        Vector3 leftTopPosition = new Vector3(x, y, z);
        // TransformPoint returns the world-space position of the start slot.
        return transform.TransformPoint(leftTopPosition);
    }

    /// <summary>
    /// アイコンを右に時間 timeかけて移動する
    /// </summary>
    public void MoveIconsRight(float time)
    {
        StartCoroutine(CoMoveIconsRight(time));
    }

    public void SetUpIcons(List<ItemData> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            ItemData item = items[i];
            // Items are placed right to left. With three items, item 0 gets an offset of 110 (x =
            // 0), item 1 gets 55 (x = -55), and item 2 stays at -110.
            int reverse = items.Count - i - 1;
            UISprite iconSprite = CreateNewIcon(item);
            iconSprite.transform.localPosition += new Vector3(_iconWidth * reverse, 0, 0);
        }
    }

    IEnumerator CoMoveIconsRight(float time)
    {
        // Each icon gets its own tween of one icon width, and all of them run together. The
        // coroutine ends on the next frame without waiting for the tweens.
        for (int i = 0; i < _iconSprites.Count; i++)
        {
            UISprite iconSprite = _iconSprites[i];
            Vector3 pos = iconSprite.transform.localPosition;
            Vector3 newVelocity = new Vector3(pos.x + _iconWidth, pos.y, 0);
            HOTween.To(iconSprite.transform, time, new TweenParms().Prop("localPosition", newVelocity).Ease(EaseType.EaseInCubic));
        }

        yield return null;
    }

    public UISprite CreateNewIcon(ItemData item)
    {
        UISprite iconSprite = _iconSpritePool.GetSprite();
        GameObject iconObject = iconSprite.gameObject;
        // Position, scale and depth are set here because a pooled sprite keeps whatever transform
        // it had when last used.
        iconObject.transform.localPosition = new Vector3(_initIconX, _initIconY, 0);
        iconObject.transform.localScale = Vector3.one;
        iconSprite.depth = _iconDepth;
        _iconSprites.Add(iconSprite);
        iconSprite.Show(item);
        _itemDatas.Add(item);
        return iconSprite;
    }

    /// <summary>
    /// 一番古いアイコンをリストから削除する
    /// </summary>
    /// <returns>削除されたアイコンのアイテム</returns>
    public ItemData DeleteOldIcon()
    {
        ItemData oldItem = null;
        // Trims only when the page holds more than five icons, and then removes just the oldest
        // one at index 0; otherwise it returns null.
        if (_iconSprites.Count > _iconDisplayNum)
        {
            // The sprite goes back to the pool, inactive, rather than being destroyed.
            _iconSpritePool.ReleaseSprite(_iconSprites[0]);
            oldItem = _itemDatas[0];
            _itemDatas.RemoveAt(0);
            _iconSprites.RemoveAt(0);
        }

        return oldItem;
    }

    /// <summary>
    /// Reuses cloned sprites. Every clone is listed in _createdSprites, and _releasedSprites holds
    /// the inactive ones that are ready to hand out.
    /// </summary>
    class SpritePool
    {
        #region private member
        UISprite _spritePrefab;
        List<UISprite> _createdSprites = new List<UISprite>();
        List<UISprite> _releasedSprites = new List<UISprite>(); 
        Transform _parentTransform;
        #endregion

        #region public method
        public SpritePool(UISprite spritePrefab, Transform parentTransform, int initInstanceNum)
        {
            _spritePrefab = spritePrefab;
            _parentTransform = parentTransform;

            for (int i = 0; i < initInstanceNum; i++)
            {
                AddSprite();
            }
        }

        public UISprite GetSprite()
        {
            // When no sprite is free the pool grows by one clone, so GetSprite never runs short of
            // instances.
            if (_releasedSprites.Count <= 0)
            {
                AddSprite();
            }

            UISprite sprite = _releasedSprites[0];
            _releasedSprites.RemoveAt(0);
            sprite.gameObject.SetActive(true);
            return sprite;
        }

        public void ReleaseSprite(UISprite releaseSprite)
        {
            // Sprites this pool did not clone are ignored.
            if (!_createdSprites.Contains(releaseSprite))
                return;

            releaseSprite.gameObject.SetActive(false);
            _releasedSprites.Add(releaseSprite);
        }

        public void Destroy()
        {
            // Destroys the cloned GameObjects and clears the lists.
            foreach (UISprite sprite in _createdSprites)
            {
                GameObject.Destroy(sprite.gameObject);
            }
            _createdSprites.Clear();
            _releasedSprites.Clear();
        }

        #endregion

        #region private method

        void AddSprite()
        {
            UISprite sprite = _spritePrefab.CloneGameObject<UISprite>(_parentTransform);
            sprite.gameObject.SetActive(false);
            _createdSprites.Add(sprite);
            _releasedSprites.Add(sprite);
        }
        #endregion
    }

    #region PageContent member
    protected override IEnumerator CoSet()
    {
        List<ItemData> items = pageParam as List<ItemData>;
        // One more than the display count, because a page holds six icons between CreateNewIcon
        // and DeleteOldIcon.
        _iconSpritePool = new SpritePool(_iconPrefab, transform, _iconDisplayNum + 1);

        if (items != null)
        {
            SetUpIcons(items);
        }
        yield return null;
    }

    public override void Format()
    {
        // Destroying the pool destroys every clone, including those listed in _iconSprites, so
        // both lists are cleared here as well.
        _iconSpritePool.Destroy();
        _iconSprites.Clear();
        _itemDatas.Clear();
        base.Format();
    }
    #endregion
}
