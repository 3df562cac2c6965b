/*
 * Builds and animates the post-game result board. Setup reads the shared CyclingState and fills
 * the cutie-point gain, ability change, incentive animation, goods sprite and count badge. It also
 * fills the LP and cutie ranking boards, whose layout depends on hasEventCutie. Show starts CoShow
 * by name, which plays the ability gain, the ability rise and the incentive point rise, then pops
 * in the item root if any items were acquired. Skip stops CoShow, jumps every part to its final
 * state and calls the callback. Both share _onComplete and _tweener.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.State;
using Obtero.Models.Data;

public class CyclingResultBoard : MonoBehaviour
{
    public delegate void CompleteDelegate();

    [SerializeField]
	private NumberImage _gameScore;

    [SerializeField]
	private Transform _itemGetRoot;

    [SerializeField]
	private CyclingGoodsSprite _itemSprite;

    [SerializeField]
	private UISprite _itemAmount;

    [SerializeField]
	private PracticeAbilityViewer _abilityViewer;

    [SerializeField]
	private MiniGameResultGetAbilityAnimation _getAbilityAnimation;

    [SerializeField]
    private GameObject _getAbilityNumber;

    [SerializeField]
    private CyclingBoardScoreController _amountLp;

    [SerializeField]
    private CyclingBoardScoreController _cutiePoint;

    [SerializeField]
    private CyclingGetIncevtiveAnimation _getIncetiveAnimation;

    private CyclingState _state;

    private CompleteDelegate _onComplete;

    private readonly Vector3 noEventCutieRankingPos = new Vector3(6.4f, -100.0f, 0);
    private readonly Vector3 hasEventCutieRankingPos = new Vector3(154.2f, -100.0f, 0);

    public void Setup()
    {
        _state = CyclingLogic.GetState();

        // The score shown is the gain during this run, e.g. 1500 now minus 1200 at start gives
        // 300.
        var score = _state.cyclingInfo.userEventCutiePoint.point - _state.initCutiePoint.point;
        _gameScore.SetNumber(score);

        _getAbilityNumber.SetActive(true);
        var ability = _state.abilityType.Value;
        var previousValue = _state.beforePlayer.GetAbilityValue(ability);
        var afterValue = _state.player.GetAbilityValue(ability);
        // The cap is taken from the before-play player: its upper ability plus its upper-ability
        // bonus.
        var upperValue = _state.beforePlayer.GetUpperAbility(ability) + _state.beforePlayer.GetUpperAbilityBonus();
        // The end gauge adds the whole-point gain to the after gauge, e.g. ability 10 to 12 with
        // after gauge 0.4 gives 2.4.
        _abilityViewer.Set(ability, previousValue, afterValue, upperValue,
            _state.beforePlayer.GetAbilityGaugePercent(ability), afterValue - previousValue + _state.player.GetAbilityGaugePercent(ability));
        _getAbilityAnimation.Setup(ability, _state.cyclingInfo.additionalAbilityPoint);

        _getIncetiveAnimation.Setup(_state.initUserEventPointWithIncentiveLevel, _state.cyclingInfo.userEventPointWithIncentiveLevel);

        _itemSprite.UpdateSprite(_state.eventId.Value, _state.GetGoodsItemId());
        // The item root stays hidden until CoShow or CoSkip reveals it.
        _itemGetRoot.gameObject.SetActive(false);

        var itemCount = _state.cyclingInfo.acquireItems.Count;
        // One item or none hides the badge; three items pick sprite goods_num_3.
        if (itemCount <= 1)
        {
            _itemAmount.gameObject.SetActive(false);
        }
        else
        {
            _itemAmount.gameObject.SetActive(true);
            _itemAmount.spriteName = string.Format("goods_num_{0}", itemCount);
            _itemAmount.MakePixelPerfect();
        }

        if (_state.cyclingInfo.userRanking != null)
        {
            // -1 stands for no initial ranking, which the score controller shows as a dash.
            _amountLp.Setup(_state.cyclingInfo.userRanking.point,
                _state.initRanking != null ? _state.initRanking.rank : -1,
                _state.cyclingInfo.userRanking.rank
            );
        }
        else {
            _amountLp.SetupNoRank();
        }

        // With hasEventCutie 1, the cutie board is hidden and the LP board moves to the right-hand
        // position.
        if (_state.hasEventCutie == 1)
        {
            _cutiePoint.gameObject.SetActive(false);
            _amountLp.transform.localPosition = hasEventCutieRankingPos;
        }
        else
        {
            _cutiePoint.gameObject.SetActive(true);
            _amountLp.transform.localPosition = noEventCutieRankingPos;

            if (_state.cyclingInfo.cutieUserRanking != null)
            {
                _cutiePoint.Setup(_state.cyclingInfo.userEventCutiePoint.point,
                    _state.initCutieRanking != null ? _state.initCutieRanking.rank : -1,
                    _state.cyclingInfo.cutieUserRanking.rank
                );
            }
            else
            {
                _cutiePoint.SetupNoRank();
            }
        }
    }

    /// <summary>
    /// Holds the item pop-in tween while it runs, so CoSkip can kill it mid-way.
    /// </summary>
    Holoville.HOTween.Tweener _tweener;

    public void Show(CompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;
        // Started by name so CoSkip's StopCoroutine("CoShow") can stop it; the string overload
        // does not stop coroutines started from an IEnumerator.
        StartCoroutine("CoShow");
    }

    private IEnumerator CoShow ()
    {
		var isWaiting = true;
		isWaiting = true;
		yield return StartCoroutine(_getAbilityAnimation.CoPlay());
		// Each step sets isWaiting back to true and then polls each frame until that step's
		// callback clears it.
		_abilityViewer.PlayAbilityUp(null, () => isWaiting = false);
		while (isWaiting) {
			yield return 0;
		}

		yield return new WaitForSeconds(0.1f);
		isWaiting = true;
        _getIncetiveAnimation.PlayPointUp(() => isWaiting = false);
        while (isWaiting)
        {
            yield return 0;
        }

		yield return new WaitForSeconds(0.2f);

        if (_state.cyclingInfo.acquireItems.Count > 0)
        {
            _itemGetRoot.gameObject.SetActive(true);
            _itemGetRoot.localScale = Vector3.zero;
            _tweener = Holoville.HOTween.HOTween.To(_itemGetRoot, 0.5f,
                new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutBack));
            // The 0.7 s wait outlasts the 0.5 s scale tween before the reference is dropped.
            yield return new WaitForSeconds(0.7f);
            _tweener = null;
        }

		if (_onComplete != null) {
			_onComplete();
			_onComplete = null;
		}
	}

    public void Skip(CompleteDelegate onComplete)
    {
        // This replaces any callback given to Show, so if Skip runs before CoShow finishes, only
        // the Skip callback is called.
        _onComplete = onComplete;
        StartCoroutine(CoSkip());
    }

    private IEnumerator CoSkip()
    {
        StopCoroutine("CoShow");

        _abilityViewer.SetResult(false);

        _getAbilityNumber.SetActive(false);

        Debug.Log("CoSkip Coroutine");
        yield return StartCoroutine(_getIncetiveAnimation.PlayComplete());

        if (_state.cyclingInfo.acquireItems.Count > 0)
        {
            if (_tweener != null)
            {
                // Killing the tween stops it from overwriting the full scale set just below.
                _tweener.Kill();
                _tweener = null;
            }
            _itemGetRoot.localScale = Vector3.one;
            _itemGetRoot.gameObject.SetActive(true);
        }

        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }
}
