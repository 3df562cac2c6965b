// Stand-in for NGUI (outside code that can't be had here): a text field holds its value, shows it on its label and runs its change and submit handlers.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// Returns the character to insert, or '\0' to refuse it.
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public UILabel label;
	public int characterLimit = 0;
	public bool multiline = false;
	public Color activeTextColor = Color.white;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onCancel = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";
	bool mSelected = false;

	public string value
	{
		get { return mValue; }
		set
		{
			string val = value ?? "";
			if (characterLimit > 0 && val.Length > characterLimit) val = val.Substring(0, characterLimit);
			if (mValue == val) return;
			mValue = val;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	public string text { get { return value; } }

	// Shown on the label while the field is empty and not selected.
	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public bool isSelected { get { return mSelected; } }

	protected void Start()
	{
		if (label != null && string.IsNullOrEmpty(mDefaultText) && string.IsNullOrEmpty(mValue)) mDefaultText = label.text;
		UpdateLabel();
	}

	// A press on the field selects it.
	protected void OnPress(bool isPressed)
	{
		if (isPressed && enabled && !mSelected) OnSelect(true);
	}

	protected virtual void OnSelect(bool isSelected)
	{
		mSelected = isSelected;
		UpdateLabel();
	}

	// The return key: runs the submit handlers and, for a single line, ends the selection.
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
		if (mSelected && !multiline) OnSelect(false);
	}

	void UpdateLabel()
	{
		if (label == null) return;
		label.text = (string.IsNullOrEmpty(mValue) && !mSelected) ? mDefaultText : mValue;
	}
}
