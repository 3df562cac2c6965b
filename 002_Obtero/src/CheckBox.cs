/*
 * A clickable check box whose OnClick flips its state while enabled. Select updates the mark. When
 * radioButtonRoot is set, it acts as a radio button: it clears every other CheckBox under that
 * root that shares it and refuses to deselect itself. Each Select then sends functionName with the
 * current state to objectReceiveMessage.
 */
using UnityEngine;

/// <summary>
/// チェックボックス
/// </summary>
[ExecuteInEditMode]
public class CheckBox : MonoBehaviour
{
	[SerializeField]
	public int id;
	[SerializeField]
	private bool _isSelected;
	[SerializeField]
	private GameObject selectedMark;
	[SerializeField]
	private Transform radioButtonRoot;
	[SerializeField]
	private GameObject objectReceiveMessage;
	[SerializeField]
	private string functionName;
	private bool _isEnable = true;

	public void SetEnable(bool isEnable)
	{
		_isEnable = isEnable;
	}

	public bool IsSelected { get { return _isSelected; } }

	public void Select(bool isSelected)
	{
		// For a radio box, Select(false) keeps the state, yet the siblings are still cleared and
		// the message is still sent with true.
		if( radioButtonRoot == null || (radioButtonRoot != null && isSelected) ) {
			_isSelected = isSelected;
			Toggle();
		}
		
		if( radioButtonRoot != null && _isSelected ) {
			CheckBox[] checkBoxes = radioButtonRoot.GetComponentsInChildren<CheckBox>(true);
			foreach( var checkBox in checkBoxes ) {
				if( checkBox != this && checkBox.radioButtonRoot == radioButtonRoot ) {
					checkBox.SetViewOnly(false);
				}
			}
		}

		if( objectReceiveMessage != null && !string.IsNullOrEmpty(functionName) ) {
			objectReceiveMessage.SendMessage(functionName, _isSelected);
		}
	}

	/// <summary>
	/// Changes the state and mark only, with no message and no effect on other boxes.
	/// </summary>
	public void SetViewOnly(bool isSelected)
	{
		_isSelected = isSelected;
		Toggle();
	}

	private void Toggle()
	{
		if( selectedMark != null ) {
			selectedMark.SetActive(_isSelected);
		}
	}

	private void OnClick()
	{
		if( _isEnable ) {
			Select(!_isSelected);
		}
	}
}
