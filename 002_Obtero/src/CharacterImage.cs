/*
 * Shows one character picture at a time under this object. The first request for a character id
 * clones the shared picture prefab, and the clone is cached by that id. SetUp activates the
 * picture it asks for and deactivates every other cached one, and the current expression is
 * reapplied each time. Speak and StopSpeak act on the current picture, and Release destroys all
 * cached clones.
 */
using UnityEngine;
using Beltelio.Scene;
using Beltelio;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CharacterImage : BaseScript
{
	[SerializeField] private int _depth;
	private CharacterPicture _characterPicture;
	private Obtero.Const.CharacterExpression _currentExpression = Obtero.Const.CharacterExpression.Normal;
	private Dictionary<int, CharacterPicture> _characterPictures = new Dictionary<int, CharacterPicture>();

	/// <summary>
	/// The expression is kept even with no current picture, and LoadCharacter applies it to the
	/// next picture it activates.
	/// </summary>
	public Obtero.Const.CharacterExpression expression
	{
		get
		{
			return _currentExpression;
		}
		set
		{
			_currentExpression = value;
			if (_characterPicture != null)
			{
				_characterPicture.expressionType = _currentExpression;
			}
		}
	}

	public void SetUp(int characterId, CharacterPicture.Size size = CharacterPicture.Size.Normal, bool reverseDirection = false)
	{
		LoadCharacter(characterId, size, reverseDirection);
		foreach (CharacterPicture cp in _characterPictures.Values)
		{
			if (_characterPicture != cp)
			{
				cp.gameObject.SetActive(false);
			}
		}
	}

	private void LoadCharacter(int characterId, CharacterPicture.Size size, bool reverseDirection)
	{
		// A cached picture keeps the size and direction from its first load, so a later size or
		// reverseDirection for the same id has no effect.
		if (!_characterPictures.TryGetValue(characterId, out _characterPicture))
		{
			GameObject prefabObj = (GameObject)Resources.Load("Prefabs/Talk/CharacterPicture");
			CharacterPicture origin = prefabObj.GetComponent<CharacterPicture>();
			_characterPicture = Beltelio.Util.ObjectUtil.CloneGameObject(origin, this.transform);
			_characterPicture.SetUp(characterId, size, 0, 0, false);
			_characterPictures.Add(characterId, _characterPicture);
			_characterPicture.depth = _depth;
			_characterPicture.transform.localPosition = Vector3.zero;
			// A negative x scale mirrors the picture horizontally.
			_characterPicture.transform.localScale = new Vector3(reverseDirection ? -1 : 1, 1, 1);
		}
        _characterPicture.gameObject.SetActive(true);
		_characterPicture.expressionType = _currentExpression;
	}

	public void Speak()
	{
		if (_characterPicture != null)
		{
			_characterPicture.Speak(-1);
		}
	}

	public void StopSpeak()
	{
		if (_characterPicture != null)
		{
			_characterPicture.StopSpeaking();
		}
	}

	public void Release()
	{
		// The current reference is cleared along with the cache, so Speak and StopSpeak do nothing
		// until the next SetUp.
		_characterPicture = null;
		foreach(CharacterPicture cp in _characterPictures.Values)
		{
			Destroy(cp.gameObject);
		}
		_characterPictures.Clear();
	}

	/// <summary>
	/// Only the current picture is shown or hidden; other cached pictures keep their state.
	/// </summary>
	public virtual void Show()
	{
		_characterPicture.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		_characterPicture.gameObject.SetActive(false);
	}
}
