using UnityEngine;
using Beltelio;

/// <summary>
/// Test scene that fills its list with five large rows whose callbacks do nothing, starts the
/// slide, and empties the list on Format.
/// </summary>
public class UITestLargeListScene : SceneRoot {

	[SerializeField] ListContainer largeListContainer;

	public override void Init(){
		base.Init ();

		for (var i = 0; i < 5; i++) {
			largeListContainer.Add<LargeListItem> (new LargeListItem.LargeListItemParam (
				(val) => {}
			));
		}

		largeListContainer.StartSlide (10);
	}

	public override void Format(){
		base.Format ();
		largeListContainer.Clear ();
	}
}
