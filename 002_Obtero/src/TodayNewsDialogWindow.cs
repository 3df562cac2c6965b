/*
 * Dialog that shows today's news. On start it asks the news service for a list, merges the results
 * into _allList by seqId, sorts them newest first and shows them. Selecting a row fetches its
 * detail and builds an XML text panel, which switches the dialog to detail mode. _inLoading blocks
 * selection while a request runs, and _isCreatingPanel serializes panel builds. Closing waits for
 * both flags to clear; Close then sets shownTodayNews and runs the caller's onClose callback from
 * Param.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TodayNewsDialogWindow : WindowSceneRoot
{
	[SerializeField]
	private GameObject _listPanels;
	[SerializeField]
	private FilterableListContainer _listContainer;
	[SerializeField]
	private SubjectItemDetail _detail;

	/// <summary>
	/// Passed in through InitWithParam; it carries only the callback run after the dialog closes.
	/// </summary>
	public class Param
	{
		public delegate void OnCloseDelegate();

		public Param(OnCloseDelegate closeAction)
		{
			onClose = closeAction;
		}

		public OnCloseDelegate onClose { get; private set; }
	}

	private Param _param;

	/// <summary>
	/// True while a detail panel is being built. CoCreateXmlPanel waits on it before starting and
	/// clears it on both success and failure.
	/// </summary>
	private bool _isCreatingPanel = false;
	private List<SubjectListItem.SubjectListItemParam> _allList = new List<SubjectListItem.SubjectListItemParam>();

	private enum Mode
	{
		List,
		Detail
	}
	private Mode _currentMode;


	private bool _inLoading = false;

	private bool _isClosing;

	public override void Awake()
	{
		// The scene file wired these: the list's item prefab and the close button's tap.
		_listContainer.SetListItemPrefab(Resources.Load<SubjectListItem>("SubjectListItem"));
		GameObject closeButton = new GameObject("_closeButton");
		closeButton.transform.parent = transform;
		UIButtonMessage m = closeButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapCloseButton";
		base.Awake();
	}

	public override void Init()
	{
		base.Init();

		// List mode and an empty list are set up here, before StartScene makes the first fetch.
		ResetList();
		ShowList();

		_isCreatingPanel = false;
	}
	
	public override void InitWithParam(object sceneParam)
	{
		_param = (Param)sceneParam;
		base.InitWithParam(sceneParam);
	}

	public override void StartScene()
	{
		base.StartScene();

		GetList(null);
	}

	protected void StartLoading()
	{
		_inLoading = true;
		Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();
	}

	protected void EndLoading()
	{
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
		_inLoading = false;
	}

	protected virtual void ResetList()
	{
		_allList.Clear();
		_listContainer.Clear();
		_listContainer.NoItemRootSetActive(false);
	}

	private void ShowList()
	{
		_currentMode = Mode.List;

		_detail.gameObject.SetActive(false);
		_listPanels.SetActive(true);
	}

	protected void GetList(Action onComplete)
	{
		Debug.Log("GetList");
		StartLoading();

		Obtero.Service.NewsService service = Obtero.Service.NewsServiceGenerated.New();

		service.List( 0, true
			, (newsItemList) =>
			{
				UpdateList(newsItemList, onComplete);
			}

			, (metadata) =>
			{
				EndLoading();
				if (onComplete != null)
				{
					onComplete();
				}
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			}
		);
	}
	
	private IEnumerator CoUpdateList(Action onComplete)
	{

		// The container is filled and repositioned at the end of a frame, and completion runs at
		// the end of a later frame.
		yield return new WaitForEndOfFrame();
		
		_listContainer.Set<SubjectListItem, SubjectListItem.SubjectListItemParam>(_allList, false);
		_listContainer.Reposition();
		
		yield return new WaitForEndOfFrame();
		
		// This is never null, because UpdateList always passes a lambda that ends loading and then
		// runs the caller's callback.
		onComplete();
	}

	protected void UpdateList<T>(List<T> itemList, Action onComplete) where T : Obtero.Models.Data.SubjectItemDataBase
	{
		AddList(itemList);

		StartCoroutine(CoUpdateList(()=>{
			EndLoading();
			
			if (onComplete != null)
			{
				onComplete();
			}
		}));
	}

	protected void AddList<T>(List<T> itemList) where T : Obtero.Models.Data.SubjectItemDataBase
	{
		
		// Null or empty input leaves the list and its order unchanged.
		if (itemList != null && itemList.Count > 0)
		{
			foreach (Obtero.Models.Data.SubjectItemDataBase item in itemList)
			{
				// A seqId that is already present has its entry replaced in place, so the list
				// holds one entry per seqId.
				int foundIndex = _allList.FindIndex(l => l.seqId == item.seqId);

				SubjectListItem.SubjectListItemParam param =
					new SubjectListItem.SubjectListItemParam(item, new Action<object>(OnSelect));

				if (foundIndex >= 0)
				{
					// 最新の情報に更新
					_allList[foundIndex] = param;
				}
				else
				{
					_allList.Add(param);
				}

			}
			
			// Sorted by descending seqId; for example 5, 12 and 9 become 12, 9, 5.
			_allList.Sort((a, b) => {
				return b.seqId - a.seqId;
			});
		}
	}

	private void OnSelect(object obj)
	{
		// Taps made while any request is running are ignored.
		if (_inLoading)
		{
			return;
		}

		SubjectListItem.SubjectListItemParam param = obj as SubjectListItem.SubjectListItemParam;
		ShowDetail(0, param.listItemData, SlideObject.SlideDirection.Left);
	}

	protected void ShowDetail(int moveOffset, Obtero.Models.Data.SubjectItemDataBase itemData, SlideObject.SlideDirection direction)
	{
		// The cast assumes the selected row holds NewsItemData.
		Obtero.Models.Data.NewsItemData newsItemData = (Obtero.Models.Data.NewsItemData)itemData;

		StartLoading();

		int id = newsItemData.seqId;
		
		Obtero.Service.NewsService service = Obtero.Service.NewsServiceGenerated.New();

		service.Detail( id
		               , (Obtero.Models.Data.NewsItemData data) => {
			
			StartCoroutine(CoCreateXmlPanel(data, direction));
			
		}, (metadata) => {
			EndLoading();
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}
	
	protected void SetUpDetail(Obtero.Models.Data.SubjectItemDataBase itemData)
	{
		SetUpDetail(itemData, SubjectItemDetail.BodyHeight.Normal, SubjectItemDetail.HeaderType.Normal);
	}

	protected void SetUpDetail(Obtero.Models.Data.SubjectItemDataBase itemData, SubjectItemDetail.BodyHeight bodyHeight, SubjectItemDetail.HeaderType headerType)
	{
		_detail.SetUp(itemData, headerType, bodyHeight);
	}
	
	protected IEnumerator CoCreateXmlPanel(Obtero.Models.Data.SubjectItemDataBase itemData, SlideObject.SlideDirection direction)
	{
		_currentMode = Mode.Detail;
		// If another panel build is running, this waits for it to finish, then waits one more
		// frame before starting.
		while (_isCreatingPanel)
		{
			yield return 0;
		}
		yield return 0;
		
		SlideObject.Ready(direction);
		_detail.gameObject.SetActive(true);
		_listPanels.SetActive(false);
		// The flag is set before the frame wait, so a second selection queues behind this build.
		_isCreatingPanel = true;
		
		yield return new WaitForEndOfFrame(); //ここで1F待っておかないと、のちのUIのPositionが合わない
		SetUpDetail(itemData);
		
		yield return _detail.xmlTextPanel.CreateXmlPanel(itemData.text, OpenLink,
		                                                 isSuccess => {
			// Mode is already Detail at this point, so TryClose returns to the list view rather
			// than closing the dialog.
			if (!isSuccess)
			{
				EndLoading();
				TryClose();
				_isCreatingPanel = false;
				return;
			}


			// UIのposition計算などで1フレーム後ではないと、処理が動かない関数があるので、
			// 1Frame待つ
			StartCoroutine(CoWaitFrame(
				() => {
				// The item is marked read only after the panel was built and one frame has passed.
				itemData.SetAlreadyRead();
				EndLoading();
				_isCreatingPanel = false;
			}));
		});
	}

	protected IEnumerator CoWaitFrame(Action action)
	{
		yield return 0;
		action();
	}

	public override void Format()
	{
		base.Format();
	}

	private void OnTapCloseButton()
	{
		if (!_isClosing)
		{
			StartCoroutine(CoClose());
		}
	}
	
	private IEnumerator CoClose()
	{
		// The detail view is left first. The dialog then waits for any panel build and any request
		// to finish before it closes.
		yield return StartCoroutine(CoCloseDetail());

		while (_isCreatingPanel)
		{
			yield return 0;
		}

		while (_inLoading)
		{
			yield return 0;
		}

		Close();
	}
	
	private IEnumerator CoCloseDetail()
	{
		// If the detail scroll view has an active SpringPanel, this waits until the panel disables
		// itself before switching to the list.
		var springPanel = _detail.scrollPanel.GetComponent<SpringPanel>();
		if (springPanel != null && springPanel.gameObject.activeSelf)
		{
			while (springPanel.enabled)
			{
				yield return 0;
			}
		}

		ShowList();
	}

	public override bool TryClose()
	{
		// In detail mode a back request returns to the list instead of closing. Every path reports
		// the request as handled.
		if (_currentMode == Mode.Detail)
		{
			StartCoroutine(CoCloseDetail());
			return true;
		}
		
		if (!_isClosing)
		{
			StartCoroutine(CoClose());
		}
		return true;
	}

	public override void Close()
	{
		base.Close();

		// The flag is set after base.Close and before the caller's callback runs.
		Obtero.Models.Data.MyUserData.Instance.shownTodayNews = true;

		if (_param != null)
		{
			if (_param.onClose != null)
			{
				_param.onClose();
			}
		}
	}
}
