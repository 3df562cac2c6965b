/*
 * Shows an item icon with its ratio number when the ratio exceeds 1, and flies a shot object to a
 * given world position, calling back when it arrives.
 */
using UnityEngine;
using Beltelio.Scene;
using Holoville.HOTween;
using Beltelio.Util;

public class MiniGameItemEffect : BaseScript
{
    [SerializeField]
    private Transform _itemIconContainer;
    [SerializeField]
    private NumberImage _itemEffectNumber;
    [SerializeField]
    private Transform _shootTransform; 
    [SerializeField]
    private ItemIcon _itemIconPrefab;
    [SerializeField]
    private NumberImage _shootNumberImage;

    private ItemIcon _itemIcon;

    private Vector3 _defaultShootPosition;

    public delegate void OnCompleteDelegate();

    public override void Awake()
    {
        base.Awake();
        // as the prefab filled: the shot, its child
        if (_shootTransform == null) { _shootTransform = new GameObject("_shootTransform").transform; _shootTransform.SetParent(transform, false); }
        _defaultShootPosition = _shootTransform.localPosition;
    }

    public void SetUp(float ratio, int itemId, bool isGameItem)
    {
        // A ratio of 1 or less hides the whole effect; e.g. 1.5 shows the icon and the text 1.5 on
        // both number images.
        if (ratio > 1)
        {
            // The icon is cloned once and reused on later calls.
            if (_itemIcon == null)
            {
                _itemIcon = ObjectUtil.CloneGameObject(_itemIconPrefab, _itemIconContainer);
            }

            if (isGameItem)
            {
                _itemIcon.SetGameItemData(itemId, null, 1);
            }
            else
            {
                _itemIcon.SetItemData(itemId, 1); 
            }
            _itemEffectNumber.SetNumberFormat(ratio.ToString());
            _shootNumberImage.SetNumberFormat(ratio.ToString());
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void ShootDouble(Vector3 position, OnCompleteDelegate callback)
    {
        _shootTransform.gameObject.SetActive(true);
        // Resets to the recorded start before each shot; the scale grows to 1.5 over 0.2 seconds
        // while the move to the world position runs 0.4 seconds.
        _shootTransform.localPosition = _defaultShootPosition;
        HOTween.To(_shootTransform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 1.5f).Ease(EaseType.EaseOutBack));
        HOTween.To(
            _shootTransform, 
            0.4f, 
            new TweenParms().Prop("position", position).Ease(EaseType.EaseInBack).OnComplete(() => {
                if(callback != null)
                {
                    callback();
                }

                // The callback runs first; the null check covers the shot object being destroyed
                // before the tween ends.
                if(_shootTransform != null&& _shootTransform.gameObject != null)
                {
                    _shootTransform.gameObject.SetActive(false);
                }
            }));
    }
}
