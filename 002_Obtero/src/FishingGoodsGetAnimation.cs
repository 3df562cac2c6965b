/*
 * Plays a goods-obtained effect: the item sprite loads asynchronously while a coroutine fades the
 * container in, pops an amount when there is more than one, and then starts the text jump and the
 * container's Animation. The completion callback runs right after those start, not when they end.
 */
using System;
using System.Collections;
using Obtero.Assets;
using Obtero.Models.Data;
using UnityEngine;
using Holoville.HOTween;

public class FishingGoodsGetAnimation : MonoBehaviour
{
    [SerializeField]
    private ColorObject _goodsContainer;

    [SerializeField]
    private UISprite _goodsSprite;

    [SerializeField]
    private TextJumpAnimation _textJumpAnim;

    [SerializeField]
    private NumberImage _amount;

    [SerializeField]
    private UIAtlas _commonAtlas;

    private const float TextJumpInterval = 0.5f;
    private System.Action _onShowComplete;
    private int _havingAmount;


    private void Initialization()
    {
        gameObject.SetActive(true);

        _goodsSprite.gameObject.SetActive(false);
        _goodsSprite.transform.localScale = Vector3.one;
        _goodsContainer.alpha = 0f;

        _amount.gameObject.SetActive(false);
        _textJumpAnim.gameObject.SetActive(false);
    }

    public void Play(ItemData item, System.Action onComplete, int havingAmount = 1)
    {
        Initialization();

        _onShowComplete = onComplete;
        _havingAmount = havingAmount;
        // Runs when loading finishes; a failed load or a disabled sprite falls back to the error
        // sprite from the common atlas.
        _goodsSprite.Show(item).OnCompleted(op =>
            {
                if (!op.Success || !_goodsSprite.enabled)
                {
                    _goodsSprite.enabled = true;
                    _goodsSprite.atlas = _commonAtlas;
                    _goodsSprite.spriteName = "good_img_error";
                }
            });

        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        // Scale 0.6 overrides the 1 set in Initialization.
        _goodsSprite.transform.localScale = Vector3.one * 0.6f;
        _goodsSprite.gameObject.SetActive(true);
        _goodsContainer.ChangeAlpha(1f, TextJumpInterval, null);
        yield return new WaitForSeconds(TextJumpInterval);

        // The amount shows only above 1; it starts at scale 2 and shrinks to 0.7 over 0.15 s,
        // matching the wait below.
        if (_havingAmount > 1)
        {
            yield return new WaitForSeconds(0.1f);
            _amount.gameObject.SetActive(true);
            _amount.SetNumber(_havingAmount);
            _amount.gameObject.transform.localScale = new Vector3(2, 2);
            HOTween.To(_amount.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 0.7f).Ease(EaseType.EaseInCubic));

            yield return new WaitForSeconds(0.15f);
        }
        
        _textJumpAnim.gameObject.SetActive(true);
        _textJumpAnim.Play(TextJumpInterval);

        //アイコンが動く
        _goodsContainer.GetComponent<Animation>().Play();

        if (_onShowComplete != null)
        {
            _onShowComplete();
            // Cleared so the callback fires once per Play.
            _onShowComplete = null;
        }
    }
}
