/*
 * Shows one incentive item in the strip, with an icon cloned from a prefab and a stamp that marks
 * it as got. CoGet plays the stamp landing and then shakes the item.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;

public class MiniGameResultIncentiveViewItem : BaseScript
{
    [SerializeField]
    Transform _stampTransform;

    [SerializeField]
    ItemIcon _itemIconPrefab;

    ItemIcon _itemIcon;
    MotionObject _motionObject;
    Tweener _tweener;

    bool _isGot;
    public bool isGot
    {
        get{ return _isGot; }
        set
        {
            _isGot = value;
            // The scale is reset to the resting 1.3, so a stamp left mid-tween by CoGet shows at
            // normal size.
            _stampTransform.localScale = new Vector3(1.3f, 1.3f, 1f); 
            _stampTransform.gameObject.SetActive(_isGot);
        }
    }

    public override void Awake()
    {
        base.Awake();
        // The MotionObject has to sit on the same GameObject, or CoGet's shake has nothing to use.
        _motionObject = gameObject.GetComponent<MotionObject>();
    }

    public void Setup(Obtero.Models.Data.ProductEntity product)
    {
        _itemIcon = ObjectUtil.CloneGameObject<ItemIcon>(_itemIconPrefab, transform);
        _itemIcon.transform.localScale = Vector3.one;
        _itemIcon.transform.localPosition = Vector3.zero;
        _itemIcon.SetData(product);
    }

    /// <summary>
    /// The stamp slams from 3x down to 1.3x in 0.1s, polled once per frame, and then the item
    /// shakes.
    /// </summary>
    public IEnumerator CoGet()
    {
        _stampTransform.gameObject.SetActive(true);
        _stampTransform.localScale = new Vector3(3f, 3f, 1f);
        _tweener = HOTween.To(_stampTransform, 0.1f, new TweenParms()
            .Prop("localScale", new Vector3(1.3f, 1.3f, 1f))
            .Ease(EaseType.EaseInCubic));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _motionObject.Setup();
        _motionObject.Shake(20);
    }
}
