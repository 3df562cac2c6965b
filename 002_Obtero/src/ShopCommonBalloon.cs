using System;
using UnityEngine;

/// <summary>
/// The shop clerk's speech balloon: the clerk's name, an optional tag over the line, and the line
/// typed out letter by letter.
/// </summary>
public class ShopCommonBalloon : MonoBehaviour
{
	[SerializeField]
	private UILabel _nameLabel;

	[SerializeField]
	private UILabel _tagLabel;

	[SerializeField]
	private TypingText _serifText;

	// Seconds per letter while the line is typed out.
	private const float typingSpeed = 0.05f;

	public void SetName(string name)
	{
		_nameLabel.text = name;
	}

	/// <summary>Empties the balloon before the first line.</summary>
	public void PrepareSerif()
	{
		_serifText.Kill();
		_serifText.text = string.Empty;
		_tagLabel.gameObject.SetActive(false);
	}

	public void PlaySerif(string text, Action onComplete)
	{
		_tagLabel.gameObject.SetActive(false);
		TypeSerif(text, onComplete);
	}

	public void PlaySerif(string tag, string text, Action onComplete)
	{
		_tagLabel.gameObject.SetActive(true);
		_tagLabel.text = tag;
		TypeSerif(text, onComplete);
	}

	public void KillSerifAnimation()
	{
		_serifText.Kill();
	}

	private void TypeSerif(string text, Action onComplete)
	{
		_serifText.Kill();
		_serifText.ChangeText(text, text.Length * typingSpeed, () =>
		{
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}
}
