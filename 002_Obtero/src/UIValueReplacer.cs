/*
 * Keeps a UILabel's original text, a NumberImage's format and a sprite name, and on ReplaceValue
 * writes each back after passing it through replaceValueFuction. InitComponent captures the
 * originals once, so every replacement starts from them and not from earlier output. With a
 * positive updateInterval the replacement repeats while the object is enabled.
 */
using UnityEngine;

public class UIValueReplacer : MonoBehaviour
{
	public ReplaceValueDelegate replaceValueFuction;
	public bool useMakePixelPerfect = true;

	private UISprite _sprite;
	private UILabel _label;
	private NumberImage _number;

	public string replaceSpriteName;

	private string _baseLabelText;
	private string _baseNumberFormat;

	public float updateInterval;

	private bool _isInit;

	void Awake()
	{
		InitComponent();
	}

	void OnEnable()
	{
		// InvokeRepeating and CancelInvoke find the method by its name string, so renaming
		// ReplaceValue stops the repeats.
		if (0 < updateInterval)
		{
			InvokeRepeating("ReplaceValue", 0f, updateInterval);
		}
	}

	void OnDisable()
	{
		CancelInvoke("ReplaceValue");
	}

	void OnDestroy()
	{
		replaceValueFuction = null;
	}

	private void InitComponent()
	{
		if (_isInit)
		{
			return;
		}
		_isInit = true;
		_sprite = GetComponent<UISprite>();
		_label = GetComponent<UILabel>();
		_number = GetComponent<NumberImage>();
		if (_label != null)
		{
			_baseLabelText = _label.text;
		}
		if (_number != null)
		{
			_baseNumberFormat = _number.format;
		}

	}

	public void ReplaceValue()
	{
		// The replace process also reaches inactive objects whose Awake may not have run, so the
		// originals are captured here on first use.
		InitComponent();
		if (replaceValueFuction == null)
		{
			Debug.Log(this.name + ": replace的delegate為null。");
			return;
		}

		// 各Componentの設定読み込み
		if (_sprite != null && !string.IsNullOrEmpty(replaceSpriteName))
		{
			// The name comes from replaceSpriteName, not from the sprite's current name, so
			// repeated calls don't compound.
			_sprite.spriteName = replaceValueFuction(replaceSpriteName);
			if (useMakePixelPerfect)
			{
				_sprite.MakePixelPerfect();
			}
		}
		if (_label != null && _baseLabelText != null)
		{
			_label.text = replaceValueFuction(_baseLabelText);
		}
		if (_number != null && _baseNumberFormat != null)
		{
			_number.SetNumberFormat(replaceValueFuction(_baseNumberFormat));
		}
	}

	#region Delegate
	public delegate string ReplaceValueDelegate(string baseValue);
	#endregion
}
