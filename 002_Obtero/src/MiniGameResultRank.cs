using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A ranking on a mini-game result: the rank before the game, then the rank after it counting
/// towards its place, with a mark when the rank went up (or is new).
/// </summary>
public class MiniGameResultRank : Beltelio.Scene.BaseScript
{
	[SerializeField]
	UILabel _titleLabel;

	[SerializeField]
	UILabel _beforeRankLabel;

	[SerializeField]
	UILabel _currentRankLabel;

	[SerializeField]
	GameObject _rankUpMark;

	int _beforeRank;
	int _currentRank;
	bool _isNew;
	bool _hasRank;
	bool _isPlaying;
	Tweener _tweener;
	Coroutine _playCoroutine;

	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	public bool hasRank
	{
		get { return _hasRank; }
	}

	public int beforeRank
	{
		get { return _beforeRank; }
	}

	public int currentRank
	{
		get { return _currentRank; }
	}

	/// <summary>A smaller number is a better place; a first ranking counts as going up.</summary>
	public bool isRankUp
	{
		get { return _hasRank && (_isNew || _currentRank < _beforeRank); }
	}

	public string currentRankText
	{
		get { return _currentRankLabel.text; }
	}

	public override void Awake()
	{
		base.Awake();
		// The prefab held its labels and its rank-up mark, as the prefab file built it.
		_titleLabel = MiniGameController.Own<UILabel>(_titleLabel, transform);
		_beforeRankLabel = MiniGameController.Own<UILabel>(_beforeRankLabel, transform);
		_currentRankLabel = MiniGameController.Own<UILabel>(_currentRankLabel, transform);
		if (_rankUpMark == null) _rankUpMark = NGUITools.AddChild<UIWidget>(gameObject).gameObject;
	}

	public void SetTitle(string title)
	{
		_titleLabel.text = title;
	}

	public void SetTitle(string title, Color color)
	{
		_titleLabel.text = title;
		_titleLabel.color = color;
	}

	public void SetCurrentRankColor(Color color)
	{
		_currentRankLabel.color = color;
	}

	/// <summary>isNew: there was no rank before the game (before is then not shown).</summary>
	public void Setup(int before, int after, bool isNew)
	{
		_hasRank = true;
		_isNew = isNew;
		_beforeRank = before;
		_currentRank = after;
		_beforeRankLabel.gameObject.SetActive(!isNew);
		_beforeRankLabel.text = RankText(before);
		_currentRankLabel.text = isNew ? RankText(after) : RankText(before);
		_rankUpMark.SetActive(false);
	}

	public void SetupNoRank()
	{
		_hasRank = false;
		_isNew = false;
		_beforeRank = 0;
		_currentRank = 0;
		_beforeRankLabel.gameObject.SetActive(false);
		_currentRankLabel.text = Localization.instance.Get("out_of_ranking");
		_rankUpMark.SetActive(false);
	}

	public void Play()
	{
		gameObject.SetActive(true);
		_playCoroutine = StartCoroutine(CoPlay());
	}

	IEnumerator CoPlay()
	{
		_isPlaying = true;
		if (_hasRank && !_isNew && _beforeRank != _currentRank)
		{
			// Counts the shown place from before to after over 0.6 s.
			const float time = 0.6f;
			float elapsed = 0f;
			while (elapsed < time)
			{
				elapsed += Time.deltaTime;
				int shown = (int)Mathf.Lerp(_beforeRank, _currentRank, Mathf.Clamp01(elapsed / time));
				_currentRankLabel.text = RankText(shown);
				yield return null;
			}
		}
		_currentRankLabel.text = _hasRank ? RankText(_currentRank) : _currentRankLabel.text;

		_tweener = HOTween.To(_currentRankLabel.transform, 0.2f, new TweenParms()
			.Prop("localScale", Vector3.one * 1.2f)
			.Ease(EaseType.EaseOutBack)
			.Loops(2, LoopType.Yoyo));
		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		PlayComplete();
	}

	public void PlayComplete()
	{
		_isPlaying = false;
		if (_playCoroutine != null)
		{
			StopCoroutine(_playCoroutine);
			_playCoroutine = null;
		}
		if (_tweener != null)
		{
			_tweener.Complete();
			_tweener = null;
		}
		_currentRankLabel.transform.localScale = Vector3.one;
		if (_hasRank)
		{
			_currentRankLabel.text = RankText(_currentRank);
		}
		_rankUpMark.SetActive(isRankUp);
	}

	static string RankText(int rank)
	{
		return rank.ToString("#,0");
	}
}
