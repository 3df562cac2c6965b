/*
 * Shows a row's selection priority number and keeps the badge visible only while a priority is
 * set.
 */
using UnityEngine;

public class PracticeGameItemListItemMultiSelection : MonoBehaviour
{
	[SerializeField]
	private UILabel _priorityText;
	[SerializeField]
	private bool _isSelected;

	private int? _priority;

	public int? priority
	{
		get { return _priority; }
		set
		{
			_isSelected = value != null;
			_priority = value;
			_priorityText.text = value.ToString();
		}
	}

	public bool isSelected { get { return _isSelected; } }

	// エディタでデバッグ用
	void OnValidate()
	{
		ChangeVisibility();
	}

	/// <summary>
	/// Visibility follows _isSelected, which the priority setter updates, so call this after
	/// assigning priority.
	/// </summary>
	public void ChangeVisibility()
	{
		gameObject.SetActive(_isSelected);
	}
}
