using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The reward of a mini-game result: the reward aimed at with its condition, stamped when won,
/// then the next reward (or each further reward won) in its place.
/// </summary>
public class MiniGameResultRewardItemAnimationController : MonoBehaviour
{
	[SerializeField] private ItemIcon _itemIcon;
	[SerializeField] private UILabel _conditionLabel;
	[SerializeField] private GameObject _gotStamp;
	[SerializeField] private float _stepTime = 0.6f;

	private ProductEntity _target;
	private string _targetText;
	private bool _isGot;
	// What follows the target: each (reward, condition) in turn.
	private readonly List<KeyValuePair<ProductEntity, string>> _nexts = new List<KeyValuePair<ProductEntity, string>>();
	private ProductEntity _shown;

	/// <summary>The reward shown now.</summary>
	public ProductEntity shownProduct
	{
		get { return _shown; }
	}

	/// <summary>isGot: the target shows as already won.</summary>
	void Awake()
	{
		// The prefab held its icon, its condition label and its stamp, as the prefab file built it.
		_itemIcon = MiniGameController.Own<ItemIcon>(_itemIcon, transform);
		_conditionLabel = MiniGameController.Own<UILabel>(_conditionLabel, transform);
		if (_gotStamp == null) _gotStamp = NGUITools.AddChild<UIWidget>(gameObject).gameObject;
	}

	public void Setup(ProductEntity target, string targetText, bool isGot, ProductEntity next, string nextText)
	{
		_nexts.Clear();
		if (next != null)
		{
			_nexts.Add(new KeyValuePair<ProductEntity, string>(next, nextText));
		}
		SetupTarget(target, targetText, isGot);
	}

	/// <summary>The target and further rewards won at once, shown one after another.</summary>
	public void Setup(ProductEntity target, string targetText, List<EventPointIncentiveSectionLargeData> addSections)
	{
		_nexts.Clear();
		if (addSections != null)
		{
			// The same condition text the results write for the target.
			const string format = "{0}BP達成報酬";
			foreach (EventPointIncentiveSectionLargeData section in addSections)
			{
				var products = section.GetProducts();
				if (products.Count > 0)
				{
					_nexts.Add(new KeyValuePair<ProductEntity, string>(products[0], string.Format(format, section.point)));
				}
			}
		}
		SetupTarget(target, targetText, false);
	}

	private void SetupTarget(ProductEntity target, string targetText, bool isGot)
	{
		_target = target;
		_targetText = targetText;
		_isGot = isGot;
		Show(target, targetText, isGot);
	}

	private void Show(ProductEntity product, string text, bool isGot)
	{
		_shown = product;
		_itemIcon.gameObject.SetActive(product != null);
		if (product != null)
		{
			_itemIcon.SetData(product);
		}
		_conditionLabel.text = text;
		_gotStamp.SetActive(isGot);
	}

	public void Play(Action onComplete)
	{
		if (!gameObject.activeInHierarchy)
		{
			Complete();
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}
		StartCoroutine(CoPlay(onComplete));
	}

	private IEnumerator CoPlay(Action onComplete)
	{
		Show(_target, _targetText, _isGot);
		if (!_isGot)
		{
			yield return new WaitForSeconds(_stepTime);
			_gotStamp.SetActive(true);
		}
		foreach (var next in _nexts)
		{
			yield return new WaitForSeconds(_stepTime);
			Show(next.Key, next.Value, false);
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	private void Complete()
	{
		StopAllCoroutines();
		if (_nexts.Count > 0)
		{
			var last = _nexts[_nexts.Count - 1];
			Show(last.Key, last.Value, false);
		}
		else
		{
			Show(_target, _targetText, true);
		}
	}
}
