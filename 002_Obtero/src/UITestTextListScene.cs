using UnityEngine;
using Beltelio;

/// <summary>
/// Test scene that adds one text row per option, each with a callback that does nothing, starts the
/// slide, and clears the list on Format.
/// </summary>
public class UITestTextListScene : SceneRoot {

	public TextListContainer textListContainer;
	public string[] options;

	public override void Init(){
		base.Init ();

		foreach (var option in this.options) {
			textListContainer.Add (new TextListItem.TextListItemParam (option, (val) => {}));
		}

		textListContainer.StartSlide (10);
	}

	public override void Format(){
		base.Format ();
		textListContainer.Clear ();
	}
}
