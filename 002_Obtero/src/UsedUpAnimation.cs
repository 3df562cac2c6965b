/*
 * Shows the roulette and description overlay used when something is used up. Setup prepares the
 * roulette and offsets the view for band items. Show fades in a dim layer and opens the roulette,
 * and Open reads the result and reports it through onSelectNumber. SetupDescription hands the
 * description Complete as its finishing callback, which is the only path to Complete. Complete
 * fades the layer out and fires the final callback once.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class UsedUpAnimation : BaseGameAnimation
{
    public delegate void OnComplete();
    public delegate void OnSelectNumber(int i);

    [SerializeField]
    private UsedUpRoulette _roulette;
    [SerializeField]
    private UsedUpDescription _description;

    [SerializeField]
    private ColorObject _layerColor;
    [SerializeField]
    private ColorObject _rouletteColorObject;
    [SerializeField]
    private ColorObject _bandTxtColorObject;

    private int _rouletteNumber;
    private UserGameItemLargeData _userGameItem;

    private OnSelectNumber _onSelectNumber;
    private OnComplete _onComplete;

    public override void Awake()
    {
        base.Awake();
        // The dim layer starts transparent and inactive until Show is called.
        _layerColor.alpha = 0;
        _layerColor.gameObject.SetActive(false);
    }

    public void Setup(int[] upList, UserGameItemLargeData userGameItem, Transform target, bool isBand)
    {
        _layerColor.alpha = 0;
        _userGameItem = userGameItem;
        _roulette.Setup(upList, _userGameItem, target, isBand);
        if (isBand)
        {
            // Band items sit 50 units higher than other items.
            transform.localPosition = new Vector3(0f, 50f, 0f);
        }
        else
        {
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    public void Show(OnComplete onShowComplete, OnSelectNumber onSelectNumber, OnComplete onComplete)
    {
        _layerColor.gameObject.SetActive(true);
        // Fades the dim layer to 40% opacity over 0.3 s behind the roulette.
        _layerColor.ChangeAlpha(0.4f, 0.3f);
        _onSelectNumber = onSelectNumber;
        _onComplete = onComplete;
        // Both are set back to opaque because HideRoulette may have faded them out in an earlier
        // run.
        _rouletteColorObject.alpha = 1f;
        _bandTxtColorObject.alpha = 1f;
        _roulette.Show(delegate
        {
            if (onShowComplete != null)
            {
                onShowComplete();
            }
        });
    }

    public void Open()
    {
        // The stored number is the roulette's result, which is passed to onSelectNumber after the
        // sound starts.
        _rouletteNumber = _roulette.Open();
        Singleton<SoundManager>.Instance.PlaySE(SeId.ExpUpComplete);
        if (_onSelectNumber != null)
        {
            _onSelectNumber(_rouletteNumber);
        }
    }

    public void HideRoulette()
    {
        _rouletteColorObject.ChangeAlpha(0f, 0.1f);
        _bandTxtColorObject.ChangeAlpha(0f, 0.1f);
    }

    public void SetupDescription(int oldExp, int newExp, int maxExp, bool hasSkill)
    {
        _description.Setup(oldExp, newExp, maxExp, hasSkill, Complete);
    }

    public void ShowDescription()
    {
        _description.ShowDescription();
    }

    private void Complete()
    {
        // The layer is disabled only when its fade-out ends, while the completion callback runs at
        // once and is cleared so it fires once.
        _layerColor.ChangeAlpha(0f, 0.3f, delegate
        {
            _layerColor.gameObject.SetActive(false);
        });
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }

    public void Release()
    {
        _roulette.Release();
    }
}
