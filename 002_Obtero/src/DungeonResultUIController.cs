/*
 * Runs the dungeon result panel in two stages: an incentive view that plays the result animation,
 * then, after the next button, a challenge view for the following run. Awake replaces both views
 * with fresh copies from Resources and wires the skip, next and floor-select buttons by message
 * name to private handlers here. Show stores the completion callback and starts the animation;
 * OnShowComplete, reached by finishing or skipping, clears the playing flag and calls the callback
 * once.
 */
using UnityEngine;

using System;

using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class DungeonResultUIController : MonoBehaviour, IDungeonUIController
{
	[SerializeField] private DungeonResultIncentive 	_incentiveRoot;
	[SerializeField] private DungeonResultChallenge 	_challengeRoot;

	[SerializeField] private GameObject				 	_skipButton;

	private Action _onShowComplete;
	/// <summary>
	/// True from Show until OnShowComplete outside the tutorial phase; OnTapNext is ignored
	/// meanwhile.
	/// </summary>
	private bool   _isPlayingResultAnimation;
	public  bool isPlayingResultAnimation
	{
		get { return _isPlayingResultAnimation; }
	}

	public DungeonResultChallenge challengeRoot
	{
		get
		{
			return _challengeRoot;
		}
	}

	void Awake()
	{
		// as the scene file filled: the incentive view with all its parts
		Destroy(_incentiveRoot.gameObject);
		_incentiveRoot = Instantiate(Resources.Load<DungeonResultIncentive>("DungeonResultIncentive"), transform);
		_incentiveRoot.name = "_incentiveRoot";
		// as the scene file filled: the challenge view (after the next button) with all its parts
		Destroy(_challengeRoot.gameObject);
		_challengeRoot = Instantiate(Resources.Load<DungeonResultChallenge>("DungeonResultChallenge"), transform);
		_challengeRoot.name = "_challengeRoot";
		// as the scene file wired: the skip button, the incentive view's next button and the challenge view's floor select button
		UIButtonMessage skip = _skipButton.AddComponent<UIButtonMessage>(); skip.target = gameObject; skip.functionName = "OnTapSkipResult";
		UIButtonMessage next = new GameObject("OnTapNext").AddComponent<UIButtonMessage>(); next.transform.parent = _incentiveRoot.transform; next.target = gameObject; next.functionName = "OnTapNext";
		UIButtonMessage floor = new GameObject("OnTapFloorSelector").AddComponent<UIButtonMessage>(); floor.transform.parent = _challengeRoot.transform; floor.target = gameObject; floor.functionName = "OnTapFloorSelector";
	}

	public void Setup()
	{
		_incentiveRoot.gameObject.SetActive(true);
		_incentiveRoot.Setup();
		_challengeRoot.gameObject.SetActive(false);
	}
	
	public void SetController(DungeonBattleController controller)
	{
		_challengeRoot.SetBattleController(controller);
	}

	#region DungeonResultUI
	
	public void Show(Action onShowComplete)
	{
		gameObject.SetActive(true);
		_onShowComplete = onShowComplete;

		EnableSkipButton();

		_isPlayingResultAnimation = true;
		_incentiveRoot.ShowResult(OnShowComplete);
	}
	
	private void OnShowComplete()
	{
		if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert)) 
		{
			if (_onShowComplete != null)
			{
				_onShowComplete();
				// Cleared after the call so a later completion does not repeat it.
				_onShowComplete = null;
			}

			TutorialServiceGenerated.New()
				.TutorialExtensionJson(DungeonLogic.StartExtensionTutorial,
					Beltelio.Singleton<SystemMessageManager>.Instance.HandleError);
			return;
		}
		
		DisableSkipButton();

		_isPlayingResultAnimation = false;
		if (_onShowComplete != null)
		{
			_onShowComplete();
			_onShowComplete = null;
		}
	}
	
	public void Hide(Action onHideComplete)
	{
		// Stops the physical gauge refresh that OnTapNext started.
		CancelInvoke("UpdatePhysicalGauge");
		gameObject.SetActive(false);
		_incentiveRoot.Clear();
		
		if (onHideComplete != null)
		{
			onHideComplete();
		}
	}
	
	private void UpdatePhysicalGauge()
	{
		_challengeRoot.UpdatePhysical();
	}

	private void OnTapSkipResult()
	{
		DisableSkipButton();
		// Skipping hides its button and ends in the same completion as a normal finish.
		_incentiveRoot.SkipResultAnimation(OnShowComplete);
	}

	private void EnableSkipButton()
	{
		_skipButton.SetActive(true);
	}

	private void DisableSkipButton()
	{
		_skipButton.SetActive(false);
	}

	private void OnTapNext()
	{
		if (_isPlayingResultAnimation) return;
		_incentiveRoot.gameObject.SetActive(false);
		_incentiveRoot.Clear();

		_challengeRoot.Setup();
		_challengeRoot.gameObject.SetActive(true);
		
		// Refreshes the challenge view's physical gauge first after 0.1 seconds, then every second
		// until Hide cancels it.
		InvokeRepeating("UpdatePhysicalGauge", 0.1f, 1f);
	}
	
	private void OnTapFloorSelector()
	{
		// The challenge view's update method is the window's selection callback.
		DungeonFloorSelectWindow.Open(_challengeRoot.UpdateSelectedFloor);
	}
	#endregion DungeonResultUI	
}
