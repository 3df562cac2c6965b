using UnityEngine;

/// <summary>
/// A home-run derby cut-in: the character shows with a line (levelupSerif); isPlaying holds while
/// it comes in or goes out.
/// </summary>
public class MiniGameHomerunCutinShow : MonoBehaviour
{
	protected bool _isPlaying;

	[System.NonSerialized]
	public string levelupSerif = string.Empty;

	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	public virtual void SetupAvatar()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
