/*
 * Runs a card-reward sequence through a dispenser, a roulette and a card. Setup stores the
 * callbacks and gives the items to the roulette. Show brings in the dispenser and starts the
 * roulette once it is shown. Open stops the roulette on an item, opens the dispenser and plays
 * that card's jump. Two endings then follow separately: the dispenser hides 0.3 s after Open, and
 * the card flies to the target when GetCard is called. Completed counts these two endings and
 * fires the completion callback and hides this object only on the second.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using Obtero.Models.Data;

public class CardGetAnimation : BaseScript
{
	public delegate void OnShowDelegate();
	public delegate void OnHideDelegate();
	public delegate void OnHitToTargetDelegate();
	public delegate void OnSelect();
	public delegate void OnCardJumpComplete( int itemId );
	public delegate void OnCompleteDelegate();

	[SerializeField]
	PracticeCardDispenser _cardDispenser;

	[SerializeField]
	PracticeCardRoulette _roulette;

	[SerializeField]
	PracticeCardGetCard _card;

	OnShowDelegate _showCallback;
	OnHideDelegate _hideCallback;
	OnHitToTargetDelegate _hitToTargetCallback;
	OnCompleteDelegate _completeCallback;
	OnSelect _onSelect;
	OnCardJumpComplete _onCardJumpComplete;

	ItemData _itemdata;
	Transform _target;

	int _completeCount;

	public void Setup(Transform target, ItemData[] itemdatas, OnSelect onSelect, OnCardJumpComplete onCardJumpComplete, OnHideDelegate hideCallback, OnHitToTargetDelegate hitToTargetCallback, OnCompleteDelegate completeCallback, int depth = 0)
	{
		_onSelect = onSelect;
		_onCardJumpComplete = onCardJumpComplete;
		_hideCallback = hideCallback;
		_hitToTargetCallback = hitToTargetCallback;
		_completeCallback = completeCallback;
		_target = target;
		_roulette.Setup(itemdatas);
	}

	public void Show(OnShowDelegate onShowComplete = null)
	{
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		_showCallback = onShowComplete;
		_cardDispenser.Show(ShowCompleted);
	}

	void ShowCompleted()
	{
		_roulette.Roll();
		if (_showCallback != null) {
			_showCallback();
		}
	}

	public void Open()
	{
		//カード出てきて膨らむ音
		Singleton<SoundManager>.Instance.PlaySE(SeId.PunchBox);

		// Reset here so that Completed counts only the hide and the card flight of this run.
		_completeCount = 0;
		_itemdata = _roulette.Stop();
		_cardDispenser.Open();
		_card.Play( _itemdata, 1, 21, _target, CardJumpComplete );
		if (_onSelect != null) {
			_onSelect();
		}
		// Invoke calls WaitHide by name after 0.3 s.
		Invoke("WaitHide", 0.3f);
	}

	public void GetCard()
	{
		_card.FlyToTarget (CardCompleted);
	}

	void WaitHide()
	{
		_cardDispenser.Hide (HideCompleted);
	}

	void CardJumpComplete()
	{
		if (_onCardJumpComplete != null) {
			_onCardJumpComplete( _itemdata.id );
		}
	}

	void CardCompleted()
	{
		if (_hitToTargetCallback != null) {
			_hitToTargetCallback();
		}
		Completed();
	}

	void HideCompleted()
	{
		if (_hideCallback != null) {
			_hideCallback();
		}
		Completed();
	}

	void Completed()
	{
		// The first ending only counts; the second fires completion and deactivates this object.
		if (_completeCount > 0) {
			if (_completeCallback != null) {
				_completeCallback();
			}
			gameObject.SetActive( false );
		}
		++_completeCount;
	}

}
