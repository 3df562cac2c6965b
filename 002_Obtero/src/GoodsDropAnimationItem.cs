/*
 * Animates one dropped item in its slot. It shows the item's sprite and plays the drop animation,
 * then fades in a radiation glow and plays a sound; rare drops get the boss glow and a rare label.
 * After 1.2 seconds the slot fades out. Hide deactivates the glows, the label and the slot,
 * removes the sprite from the thumbnail atlas manager and calls the completion callback. A product
 * number with no item skips the animation and completes at once.
 */
using Holoville.HOTween;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;

public class GoodsDropAnimationItem : MonoBehaviour
{
    public delegate void OnComplete();
    [SerializeField]
    private ColorObject _container;

    [SerializeField]
    private UISprite _sprite;

    [SerializeField]
    private UISprite _txt;

    [SerializeField]
    private UITexture _lightRadiation;

    [SerializeField]
    private UITexture _lightRadiationBoss;

    [SerializeField]
    private RenderQueueAdjuster _lightEffect;

    private IEnumerator _coShow;
    private OnComplete _onComplete;

    public void Show(UserCorpsDropItemData dropItem, OnComplete onComplete)
    {
        _onComplete = onComplete;
        // Restores full opacity, since a previous Hide faded the container to zero.
        _container.alpha = 1.0f;
        if (_coShow != null) StopCoroutine(_coShow);

        var item = MasterDataManager.GetItem(dropItem.productNumber);
        if (item != null)
        {
            _sprite.Show(item);
            _coShow = CoShow(dropItem);
            StartCoroutine(_coShow);
        }
        else
        {
            Debug.LogError("product is not a item");
            if (_onComplete != null)
            {
                _onComplete();
            }
        } 
    }

    private IEnumerator CoShow(UserCorpsDropItemData item)
    {
        GetComponent<Animation>().Play("ItemDropAnimation");
        // Polls once per frame until the drop animation ends before the glow starts.
        while (GetComponent<Animation>().isPlaying)
        {
            yield return null;
        }

        {
            ColorObject currentLight;
            if (item.IsRare())
            {
                currentLight = _lightRadiationBoss.gameObject.GetComponent<ColorObject>();
                // The light effect is pointed at the item sprite only for rare drops.
                _lightEffect.targetWidget = _sprite;
                _txt.spriteName = "label_goods_rare";
                _txt.gameObject.SetActive(true);
                _txt.MakePixelPerfect();
                _txt.GetComponent<Animation>().Play("ItemDropTxtAnimation");
            }
            else
            {
                currentLight = _lightRadiation.gameObject.GetComponent<ColorObject>();
            }
            currentLight.gameObject.SetActive(true);
            currentLight.alpha = 0.0f;
            currentLight.ChangeAlpha(1.0f, 0.3f);
            Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GetItem);

            yield return new WaitForSeconds(1.2f);
        }

        Hide();
    }

    public void Hide()
    {
        if (_coShow != null) StopCoroutine(_coShow);
        _container.ChangeAlpha(0.0f, 0.3f, () =>
        {
            _lightRadiation.gameObject.SetActive(false);
            _lightRadiationBoss.gameObject.SetActive(false);
            _txt.gameObject.SetActive(false);
            gameObject.SetActive(false);
            // Runs after the fade, so the sprite's atlas entry is dropped only once the slot is
            // invisible.
            Beltelio.Singleton<ThumbnailAtlasManager>.Instance.Remove(_sprite);
            if (_onComplete != null)
            {
                _onComplete();
            }
        });
    }
}
