/*
 * Window that lists the player's neighbors. On start it wraps each user neighbor with loaded
 * neighbor data in a ListItemParam and hands the list to the container, which builds
 * NeighborListItem rows. The close button, a back request through TryClose and the Escape key all
 * close the window through OnTapCloseButton.
 */
using System.Collections.Generic;

public class NeighborListScene : WindowSceneRoot
{
	[UnityEngine.SerializeField]
	private ListContainer _listContainer;

	public override void Awake()
	{
		// The scene file's list held a NeighborListItem prefab, and it wired the close button.
		_listContainer.SetListItemPrefab(UnityEngine.Resources.Load<NeighborListItem>("NeighborListItem"));
		UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_closeButton"; m.target = gameObject; m.functionName = "OnTapCloseButton";
		base.Awake();
	}

	public override void StartScene()
	{
		List<ListItemParam> neighborList = new List<ListItemParam>();

		foreach (Obtero.Models.Data.UserNeighborLargeData neighborData in Obtero.Models.Data.MyUserData.Instance.userNeighbors)
		{
			// Entries without neighbor data are skipped, since NeighborListItem reads neighbor
			// fields without a null check.
			if (neighborData.neighbor == null)
			{
				continue;
			}
			ListItemParam param = new ListItemParam(neighborData, null);
			neighborList.Add(param);
		}

		_listContainer.Set<NeighborListItem>(neighborList);
		
		base.StartScene();
	}
	
	private void OnTapCloseButton()
	{
		Close();
	}

	//デバッグ用
	private void Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			OnTapCloseButton();
		}
	}

	/// <summary>
	/// Closing starts at once, and the request is always reported as handled.
	/// </summary>
	public override bool TryClose()
	{
		OnTapCloseButton();
		return true;
	}
}
