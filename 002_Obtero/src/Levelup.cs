/*
 * Plays a level-up pop. It shows the new level and scales the number to 3x and the panel to 1.3x
 * in 0.1 s. After 0.5 s both shrink back over 0.3 s, and the callback runs 0.7 s after that.
 */
using UnityEngine;

public class Levelup : MonoBehaviour {
	
	[SerializeField]
	private NumberImage number;
	
	[SerializeField]
	private GameObject panel;

	private System.Action callback;

	private int _level;
	public int level {
		get {
			return _level;
		}
		set {
			_level = value;
			number.SetNumber(value);
		}
	}
	
	public void Change(int n, System.Action callback)
	{
		this.callback = callback;
		level = n;
		
		iTween.ScaleTo(number.gameObject, iTween.Hash("x", 3f, "y", 3f, "easetype", iTween.EaseType.easeInCirc, "time", 0.1f));
		iTween.ScaleTo(panel, iTween.Hash("x", 1.3f, "y", 1.3f, "easetype", iTween.EaseType.easeInCirc, "time", 0.1f));
		
		// Invoke finds methods by name, so renaming Action or Complete silently ends the sequence
		// before the callback.
		Invoke ("Action", 0.5f);
	}
	
	private void Action()
	{
		iTween.ScaleTo(number.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
		iTween.ScaleTo(panel, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
		Invoke("Complete", 0.7f);
	}
	
	private void Complete()
	{
		if(callback != null)
		{
			callback();
		}
	}
	

}
