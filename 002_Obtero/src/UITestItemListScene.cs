using UnityEngine;
using Beltelio;

/// <summary>
/// Test scene that fills its list with seven item rows, each sliding back to the icon list scene
/// from the right, and empties the list on Format.
/// </summary>
public class UITestItemListScene : SceneRoot {
	
	[SerializeField] ListContainer itemListContaner;

	public override void Init(){
		base.Init ();

		for (var i = 0; i < 7; i++) {
			itemListContaner.Add<ItemListItem> (new ItemListItem.ItemListItemParam (
				MoveToPrev
			));
		}

		itemListContaner.StartSlide (10);
	}

	public override void Format(){
		base.Format ();
		itemListContaner.Clear ();
	}

	/**
	 * テスト：前のシーンへの移動時
	 */
	public void MoveToPrev(object obj){
		this.SlideToScene <UITestIconListScene> (SlideObject.SlideDirection.Right);
	}
}
