/*
 * One toggle-based tab for Tab. It shows labelOn or labelOff by its toggle state. On each toggle
 * change it tells the parent Tab, its own listener and an optional SendMessage receiver. Start
 * applies startsOn to the labels and the toggle and hooks OnChange. In the editor, Update reruns
 * Start every frame.
 */
using System;

using UnityEngine;

using Beltelio;

[ExecuteInEditMode]
public class TabItem : MonoBehaviour
{
	public UIToggle checkbox;
	public UILabel labelOn;
	public UILabel labelOff;

	public RelativeScaleToTable sizeBase;

	public bool startsOn;

	public string labelText = string.Empty;

	public GameObject eventReceiver;

	public string functionName;

	public Action<bool> onStateChange;

	[HideInInspector]
	public Tab tab;

	/// <summary>
	/// Startのラベル変更を遅らせるのに使用するための変数です
	/// </summary>
	public float _invokeTime = 0.3f;

	public void Start()
	{
		if (labelOn != null)
		{
			// そのタブを される状態にする
			labelOn.gameObject.SetActive(startsOn);
			if (!string.IsNullOrEmpty(labelText))
			{
				labelOn.text = labelText;
			}
		}
		if (labelOff != null)
		{
			// そのタブを される状態にする
			labelOff.gameObject.SetActive(!startsOn);
			if (!string.IsNullOrEmpty(labelText))
			{
				labelOff.text = labelText;
			}
		}

		if (checkbox != null)
		{
			checkbox.value = startsOn;

			EventDelegate.Add(checkbox.onChange, OnChange);
		}
	}

	public void Select()
	{
		checkbox.value = true;
	}

	private void OnChange()
	{
		// Only the item turning on updates the parent, so the one the group switches off does not
		// overwrite currentItem.
		if (tab != null && checkbox.value)
		{
			// 親 に選択されたことを通知 あとはそちらで処理する
			tab.currentItem = this;
		}

		//ラベルを切り替え
		if (checkbox.value)
		{
			// 複数のTabの処理が発生してしまっていたので、時間をずらして実行
			Invoke("ChangeLabel", _invokeTime);
		}
		else
		{
			// Turning on delays the label swap by _invokeTime seconds, while turning off swaps at
			// once. The delayed call reads the toggle when it runs, so the labels show the state
			// at that moment.
			ChangeLabel();
		}

		if (onStateChange != null)
			onStateChange(checkbox.value);

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			// チェック済みかそうでないかの状態を返す
			eventReceiver.SendMessage(functionName, checkbox.value, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void ChangeLabel()
	{
		labelOn.gameObject.SetActive(checkbox.value);
		labelOff.gameObject.SetActive(!checkbox.value);
	}

	public void Update()
	{
		// エディタで編集されたら、直す
		if (!Application.isPlaying)
		{
			Start();
		}
	}

	/// <summary>
	/// タブのラベルを変更する。
	/// </summary>
	/// <param name="newLabel">The new label.</param>
	public void ChangeLabelText(string newLabel)
	{
		// Stores the text too, so a later Start keeps it instead of the old one.
		labelText = newLabel;
		labelOn.text = labelText;
		labelOff.text = labelText;
	}
}
