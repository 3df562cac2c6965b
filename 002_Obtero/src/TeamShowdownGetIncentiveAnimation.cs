/*
 * Plays the reward sequence after a showdown level change. Setup reads the current event from the
 * showdown state, loads the incentive sections earned between the old and new level and the next
 * section still to reach, then hides the popups, shield and buttons. Show finishes at once when
 * nothing was earned; otherwise it runs CoShow, which pops up each earned product in turn and then
 * optionally previews the next reward, waiting on screen taps through _isSkip between steps. Setup
 * must run before Show, and OnHideComplete calls the stored callback once and drops the loaded
 * sections.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class TeamShowdownGetIncentiveAnimation : Beltelio.Scene.BaseScript {
	public delegate void CompleteDelegate();

	[SerializeField]
	private ColorObject _shield;

	[SerializeField]
	private PopObject _gotIncentivePopup = null;

	[SerializeField]
	private ItemIcon _gotIncentiveItemIcon = null;

	[SerializeField]
	private UILabel _gotIncentiveItemName = null;

	[SerializeField]
	private UILabel _currLevelNumber = null;

	[SerializeField]
	private UILabel _nextLevelNumber = null;

	[SerializeField]
	private GameObject _nextButton;

	[SerializeField]
	private GameObject _closeButton;

	[SerializeField]
	private PopObject _nextIncentivePopup = null;

	[SerializeField]
	private ItemIcon _nextIncentiveItemIcon = null;

	[SerializeField]
	private UILabel _nextIncentiveItemName = null;

	private bool _hasNextIncentive;
	private CompleteDelegate _onHideComplete;

	private List<ShowdownLevelIncentiveSectionLargeData> _gotSections;
	private ShowdownLevelIncentiveSectionLargeData _nextSection;

	/// <summary>
	/// Set by a screen tap and cleared before every wait, so a tap only ends the wait that is
	/// currently running.
	/// </summary>
	private bool _isSkip;

	public override void Awake () {
		base.Awake();
		// as the prefab wired: a tap on the screen goes on
		WireTaps("OnScreenTap");
	}

	public void Setup(int oldLevel, int newLevel) {
		gameObject.SetActive(false);

		var state = TeamShowdownLogic.GetState();
		int showdownEventType = state.eventId.Value;
		_gotSections = MasterDataManager.GetShowdownLevelGotIncentiveSections(showdownEventType, oldLevel, newLevel);
		_nextSection = MasterDataManager.GetShowdownLevelNextIncentiveSection(showdownEventType, newLevel);

		_gotIncentivePopup.gameObject.SetActive(false);
		_nextIncentivePopup.gameObject.SetActive(false);

		_shield.gameObject.SetActive(true);
		// The shield starts as transparent black, and CoShow changes its alpha.
		_shield.color = Color.black;
		_shield.alpha = 0f;

		_nextButton.SetActive(false);
		_closeButton.SetActive(false);
	}

	public void Show(CompleteDelegate onHideComplete = null) {
		_onHideComplete = onHideComplete;
		// When nothing was earned, no animation runs.
		if (_gotSections == null || _gotSections.Count == 0) {
			// SetActiveされていない = まだAwakeが実行されていない場合はそのまま_onHideCompleteを実行する
			if (gameObject.activeSelf) {
				gameObject.SetActive(false);
			} else {
				OnHideComplete();
			}
			return;
		}

		gameObject.SetActive(true);
		StartCoroutine(CoShow());
	}

	private IEnumerator CoShow() {
		_shield.ChangeAlpha(0.5f, 0.3f);

		bool hasGotIncentive = _gotSections != null && _gotSections.Count > 0;
		if (hasGotIncentive) {
			for (int i = 0; i < _gotSections.Count; i++) {
				var section = _gotSections[i];
				// Only the final section is flagged, so that its last product stays on screen
				// until the user taps.
				bool lastProduct = ((i == (_gotSections.Count - 1)));
				yield return StartCoroutine(CoShowGotIncentiveProducts(section, lastProduct));
			}
		}

		// Takes the first non-null product of the next section, or null when there is no section
		// or no product.
		var nextIncentive = GetNextIncentive(_nextSection);
		var hasNextIncentive = (nextIncentive != null);

		// Exactly one of the two buttons shows while the sequence waits for the tap.
		_nextButton.SetActive(hasNextIncentive);
		_closeButton.SetActive(!hasNextIncentive);

		if (hasGotIncentive) {
			_isSkip = false;
			while (!_isSkip) {
				yield return 0;
			}
		}

		_nextButton.SetActive(false);
		_closeButton.SetActive(false);

		// The popup is still up only when the last earned product was left open by
		// CoShowGotIncentiveProducts.
		if (_gotIncentivePopup.gameObject.activeSelf) {
			bool isWaiting = true;
			// DisplayClearShield is called before each pop animation and HideClearShield in its
			// completion callback, so the pair brackets every animation while the loop polls
			// isWaiting until that callback runs.
			Singleton<ShieldManager>.Instance.DisplayClearShield();
			_gotIncentivePopup.PopDown(() => {
				isWaiting = false;
				Singleton<ShieldManager>.Instance.HideClearShield();
			});
			while (isWaiting) {
				yield return 0;
			}
		}

		if (hasNextIncentive) {
			_nextIncentiveItemIcon.SetData(nextIncentive);
			_nextIncentiveItemName.text = nextIncentive.GetProductName();
			_nextLevelNumber.text = _nextSection.level.ToString();
			Singleton<SoundManager>.Instance.PlaySE(SeId.PracticeGetCollection);

			bool isWaiting = true;
			Singleton<ShieldManager>.Instance.DisplayClearShield();
			_nextIncentivePopup.PopUp(() => {
				isWaiting = false;
				Singleton<ShieldManager>.Instance.HideClearShield();
			});
			while (isWaiting) {
				yield return 0;
			}

			// The close button appears only after the preview has fully popped up.
			_closeButton.SetActive(true);

			_isSkip = false;
			while (!_isSkip) {
				yield return 0;
			}

			isWaiting = true;
			Singleton<ShieldManager>.Instance.DisplayClearShield();
			_nextIncentivePopup.PopDown(() => {
				isWaiting = false;
				Singleton<ShieldManager>.Instance.HideClearShield();
			});
			while (isWaiting) {
				yield return 0;
			}
		}

		this.gameObject.SetActive(false);
	}

	IEnumerator CoShowGotIncentiveProducts(ShowdownLevelIncentiveSectionLargeData section, bool isLastItem) {
		var products = MasterDataManager.GetShowdownLevelGotIncentiveProducts(section);
		if (products == null || products.Count == 0) {
			yield break;
		}

		_currLevelNumber.text = section.level.ToString();
		foreach (var product in products) {
			if (product == null) {
				continue;
			}

			Singleton<ShieldManager>.Instance.DisplayClearShield();
			Singleton<SoundManager>.Instance.PlaySE(SeId.PracticeGetCollection);
			_gotIncentiveItemIcon.SetData(product);
			_gotIncentiveItemName.text = product.GetProductName();
			_isSkip = false;
			bool isWaiting = true;
			_gotIncentivePopup.gameObject.SetActive(true);
			_gotIncentivePopup.PopUp(() => {
				isWaiting = false;
				Singleton<ShieldManager>.Instance.HideClearShield();
			});
			while (isWaiting) {
				yield return 0;
			}

			// Breaks with the popup still up, so CoShow can show the buttons over it and pop it
			// down after the tap.
			if (isLastItem && product == products[products.Count - 1]) {
				break;
			}

			_isSkip = false;
			// Every other product closes after a tap or after 2 seconds of real time, which
			// Time.timeScale does not affect.
			var nextCloseWindow = Time.realtimeSinceStartup + 2f;
			while (!_isSkip && Time.realtimeSinceStartup < nextCloseWindow) {
				yield return 0;
			}

			isWaiting = true;
			Singleton<ShieldManager>.Instance.DisplayClearShield();
			_gotIncentivePopup.PopDown(() => {
				isWaiting = false;
				Singleton<ShieldManager>.Instance.HideClearShield();
			});
			while (isWaiting) {
				yield return 0;
			}
		}
	}

	private ShowdownLevelIncentiveSectionProductLargeData GetNextIncentive(ShowdownLevelIncentiveSectionLargeData nextSection) {
		ShowdownLevelIncentiveSectionProductLargeData incentiveProduct = null;
		if (nextSection != null) {
			var nextProducts = MasterDataManager.GetShowdownLevelNextIncentiveProducts(nextSection);
			if (nextProducts != null && nextProducts.Count > 0) {
				foreach (var product in nextProducts) {
					if (product != null) {
						incentiveProduct = product;
						break;
					}
				}
			}
		}

		return incentiveProduct;
	}

	private void OnScreenTap () {
		_isSkip = true;
	}

	public override void Format () {
		base.Format();

		// Running the callback here lets formatting end the sequence as if it had finished.
		OnHideComplete();
	}

	private void OnHideComplete () {
		if (_onHideComplete != null)
		{
			_onHideComplete();
		}
		// Cleared after the call, so a second OnHideComplete does not call the callback again.
		_onHideComplete = null;

		_nextSection = null;
		_gotSections = null;
	}
}
