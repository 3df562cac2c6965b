using UnityEngine;

/// <summary>
/// The highlight over a selected item: shown while its item is selected, hidden otherwise.
/// </summary>
public class SelectEffect : MonoBehaviour
{
	private bool _isSelected;

	public bool isSelected
	{
		get { return _isSelected; }
	}

	public void Select(bool isSelect = true)
	{
		_isSelected = isSelect;
		gameObject.SetActive(isSelect);
	}
}
