/*
 * Pop-up for choosing one of three ball-refill offers. Open packs optional select and close
 * callbacks into a Param, which InitWithParam unpacks. StartScene hides the window, pops it up
 * after WaitForFPS, and fills the items from master data, using the cheer list while a cheer is
 * active. The refill button passes the selected item's id to the select callback. Close pops the
 * window down and removes the scene once the pop-up has finished, and Format stops the per-second
 * timer started in Init and runs the close callback.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Common;

public class MeteorRefillBallWindow : SceneRoot
{
	public delegate void OnSelect(int refillBallId);
	public delegate void OnCloseWindow();
	class Param
	{
		public MeteorRefillBallWindow.OnSelect onSelect;
		public MeteorRefillBallWindow.OnCloseWindow onClose;

		public Param(MeteorRefillBallWindow.OnSelect onSelect, MeteorRefillBallWindow.OnCloseWindow onClose)
		{
			this.onSelect = onSelect;
			this.onClose = onClose;
		}
	}

	public static void Open(OnSelect onSelect = null, OnCloseWindow onClose = null)
	{
		Beltelio.Singleton<SceneManager>.Instance.AddScene<MeteorRefillBallWindow>(null, new Param(onSelect, onClose));
	}

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the refill button, the add-stamina button and the close button
		WireTaps(new GameObject[] { _refillButton.gameObject }, new string[] { "OnRefillButtonClick" });
		WireTaps("OnAddPhysicalButtonClick", "OnCloseButtonClick");
		// as the prefab filled: its three refill items
		_items = new MeteorRefillBallItem[3];
		// The three items are created here from the MeteorRefillBallItem resource as children of
		// this window.
		for (int i = 0; i < _items.Length; i++) { _items[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("MeteorRefillBallItem")).GetComponent<MeteorRefillBallItem>(); _items[i].name = "_item" + i; }
	}

	[SerializeField] MeteorRefillBallItem[] _items;
	[SerializeField] Button _refillButton;
	[SerializeField] PhysicalBar _physicalBar;
	[SerializeField] public PopObject _popObject;
	[SerializeField] NumberImage _havingAmount;

	[SerializeField] UnityEngine.GameObject _uniqueCheerRoot;
	[SerializeField] AssetBundleSprite _uniqueCheerIcon;
	[SerializeField] UILabel _uniqueCheerRemainTime;

	bool _isPopCompleted = false;
	OnSelect _onSelect;
	OnCloseWindow _onClose;
	int _selectedIndex;
	TeamEventCheerLargeData _uniqueCheerData;

	/// <summary>
	/// Returns 0 when the selected item has no refill data.
	/// </summary>
	public int selectedId
	{
		get
		{
			var refillData = _items[_selectedIndex].refillData;
			return refillData != null ? refillData.id : 0;
		}
	}

	public override void Init()
	{
		base.Init();

		// Refreshes the cheer countdown every second; the repeat is cancelled in Format.
		InvokeRepeating("UpdateUniqueCheerRemainTime", 1.0f, 1.0f);
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// sceneParam must be the Param built by Open; any other object makes this cast throw.
		var param = (Param)sceneParam;
		_onSelect = param.onSelect;
		_onClose = param.onClose;
	}


	public override void StartScene()
	{
		base.StartScene();

		_isPopCompleted = false;
		this.HideScene();
		this.WaitForFPS(20, 5, 2, StartPopUp);


		if (_popObject.changeActive)
		{
			_popObject.gameObject.SetActive(true);
		}

		// Selection defaults to the last item, which is index 2 with three items.
		_selectedIndex = _items.Length - 1;

		var state = MeteorLogic.GetState();

		// The refill button is usable only while an event id is set.
		if(state.eventId != null)
		{
			UpdateUniqueCheer(state.eventId.Value, state.GetMeteorCheerTime());
			_refillButton.IsEnabled = true;
		}
		else
		{
			_refillButton.IsEnabled = false;
		}

		_havingAmount.SetNumber(state.meteorInfo.ballCount);

		UpdatePhysical();
	}

	/// <summary>
	/// Refreshes the items and the stamina without resetting the selection or the held-ball number,
	/// unlike StartScene.
	/// </summary>
	public void UpdateUniqueCheer()
	{
		var state = MeteorLogic.GetState();

		if(state.eventId != null)
		{
			UpdateUniqueCheer(state.eventId.Value, state.GetMeteorCheerTime());
			_refillButton.IsEnabled = true;
		}
		else
		{
			_refillButton.IsEnabled = false;
		}

		UpdatePhysical();
	}

	void UpdateUniqueCheer(int eventId, TeamEventCheerLargeData uniqueCheerData)
	{
		var isEnable = false;

		_uniqueCheerData = uniqueCheerData;
		if (_uniqueCheerData != null)
		{
			isEnable = _uniqueCheerData.IsEnable() ;
			_uniqueCheerIcon.UpdateSpriteName(string.Format(Localization.instance.Get("event_unique_ui_atlas_name_format"), _uniqueCheerData.eventId) , "cheer_background");
		}
		_uniqueCheerRoot.SetActive(isEnable);
		UpdateUniqueCheerRemainTime();

		// The offer list comes from the cheer set only while the cheer data reports itself
		// enabled.
		var refillBallType = isEnable ? MeteorRefillBallData.RefillType.Cheer : MeteorRefillBallData.RefillType.Normal;

		var refillList = MasterDataManager.GetMeteorRefillBallList(eventId, refillBallType);
		// Items are filled only if the list has at least one entry per item; for example, a
		// two-entry list leaves all three items as they were.
		if (_items.Length <= refillList.Count)
		{
			for (int i = 0; i < _items.Length; i++)
			{
				var refill = refillList[i];
				_items[i].Setup(i, refill, OnItemSelect);
				_items[i].Select(i == _selectedIndex);
			}
		}
	}

	protected void StartPopUp()
	{
		ShowScene();
		// _isPopCompleted becomes true only when the pop-up finishes, and Close requires it.
		_popObject.PopUp(OnPopupCompleted);
	}

	protected void OnPopupCompleted()
	{
		_isPopCompleted = true;
	}

	public void RefillBall(int count)
	{
		var state = MeteorLogic.GetState();
		_havingAmount.SetNumber(state.meteorInfo.ballCount);
	}

	public void UpdatePhysical()
	{
		var currentPhysical = MyUserData.Instance.physical;
		var maxPhysical = MyUserData.Instance.maxPhysical;

		_physicalBar.Set(currentPhysical, maxPhysical);

		for (int i = 0; i < _items.Length; i++)
		{
			_items[i].UpdatePhysical();
		}
	}

	void OnAddPhysicalButtonClick()
	{
		// Opens recovery with no callback and refill id 0, whereas
		// MeteorScene.AddPhysicalButtonClick passes the selected id.
		var scene = Beltelio.Singleton<SceneManager>.Instance.GetScene<MeteorScene>();
		if (scene != null)
		{
			MeteorLogic.OpenRecoveryPhysicalWindow(null, 0);
		}
	}

	void UpdateUniqueCheerRemainTime()
	{
		if (_uniqueCheerData != null)
		{
			_uniqueCheerRemainTime.text = _uniqueCheerData.GetRemainTimeText();
		}
	}

	void OnItemSelect(int index)
	{
		var selectData = _items[index].refillData;
		if (selectData == null)
		{
			return;
		}

		_selectedIndex = index;
		// Without enough stamina, the recovery window opens only if this refill would still leave
		// the count below the max; for example, amount 5, count 3 and max 10 gives 8 < 10 and
		// opens it, while count 5 gives 10 and does not.
		var isCanBuyPhysical = selectData.needPhysical <= MyUserData.Instance.physical;
		for (int i = 0; i < _items.Length; i++)
		{
			_items[i].Select(i == index);
		}

		_refillButton.IsEnabled = true;

		if (!isCanBuyPhysical)
		{
			var metorState = MeteorLogic.GetState();
			if (selectData.amount + metorState.meteorInfo.ballCount < metorState.meteorInfo.maxBallCount)
			{
				var meteorScene = Beltelio.Singleton<SceneManager>.Instance.GetScene<MeteorScene>();
				if (meteorScene != null)
				{
					meteorScene.AddPhysicalButtonClick();
				}
			}
		}
	}

	void OnCloseButtonClick()
	{
		Close();
	}

	void OnRefillButtonClick()
	{
		if (_onSelect != null)
		{
			_onSelect(this.selectedId);
		}
	}

	public void Close()
	{
		// Close is ignored while the pop animation runs, while the window is inactive, or before
		// the pop-up has finished, so repeated taps cannot start a second pop-down.
		if (_popObject.isTweening)
		{
			return;
		}

		if (!gameObject.activeSelf)
		{
			return;
		}

		if (!_isPopCompleted)
		{
			return;
		}

		// The scene is removed only after the pop-down completes.
		_popObject.PopDown(OnClose);
	}

	protected void OnClose()
	{
		Beltelio.Singleton<SceneManager>.Instance.RemoveScene(this.GetType());
	}

	public override void Format()
	{
		base.Format();

		// Cancelling here stops UpdateUniqueCheerRemainTime from running on a formatted window.
		CancelInvoke("UpdateUniqueCheerRemainTime");

		if (_onClose != null)
		{
			_onClose();
		}
	}
}
