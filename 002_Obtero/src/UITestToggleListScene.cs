using UnityEngine;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// Test scene that copies its option strings into an object list, hands it to the toggle list and
/// starts the slide.
/// </summary>
public class UITestToggleListScene : SceneRoot {

	[SerializeField] ToggleListContainer toggleList;
	public string[] options;

	public override void Init(){
		base.Init ();

		var opts = new List <object>();

		foreach (var option in this.options) {
			opts.Add (option);
		}

		toggleList.Set (opts);
		toggleList.StartSlide (10);
	}
}
