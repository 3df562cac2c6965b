using UnityEngine;
using Beltelio;

/// <summary>
/// Test scene that fills its list with seven icon rows, each sliding to the item list scene from
/// the left, and empties the list on Format.
/// </summary>
public class UITestIconListScene : SceneRoot {

	[SerializeField] ListContainer iconListContainer;

	public override void Init(){
		base.Init ();

		for (var i = 0; i < 7; i++) {
			iconListContainer.Add<IconListItem> (new IconListItem.IconListItemParam (
				MoveToNext
			));
		}

		iconListContainer.StartSlide (10);
	}

	public override void Format(){
		base.Format ();
		iconListContainer.Clear ();
	}

	/**
	 * テスト：次のシーンへの移動時
	 */
	public void MoveToNext(object obj){
		this.SlideToScene <UITestItemListScene> (SlideObject.SlideDirection.Left);
	}
}
