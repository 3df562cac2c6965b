using System.Collections.Generic;

/// <summary>
/// Lists only companions that have a master record; entries whose neighbor is null are skipped.
/// </summary>
public class NeighborListScene : WindowSceneRoot
{
	[UnityEngine.SerializeField]
	private ListContainer _listContainer;

	public override void StartScene()
	{
		List<ListItemParam> neighborList = new List<ListItemParam>();

		foreach (Obtero.Models.Data.UserNeighborLargeData neighborData in Obtero.Models.Data.MyUserData.Instance.userNeighbors)
		{
			if (neighborData.neighbor == null)
			{
				continue;
			}
			ListItemParam param = new ListItemParam(neighborData, null);
			neighborList.Add(param);
		}

		// The list is filled before base.StartScene so it is ready by the time the scene starts.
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

	public override bool TryClose()
	{
		OnTapCloseButton();
		return true;
	}
}
