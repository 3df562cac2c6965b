using UnityEngine;

/// <summary>
/// The button that spends charge points in a mini-game, with how many uses are left; without the
/// item it shows greyed. It slides in and out like the tap button and reports taps through
/// onClickButton.
/// </summary>
public class MiniGameChargePointUseTap : Beltelio.Scene.BaseScript
{
	[SerializeField] private SlideInOutObject _slideInout;
	[SerializeField] private UIButtonMessage _buttonMessage;
	[SerializeField] private UILabel _countLabel;
	[SerializeField] private UIWidget _buttonWidget;

	private bool _hasItem;
	private int _count;

	public MiniGameTap.OnClick onClickButton { get; set; }

	public int count
	{
		get { return _count; }
	}

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired
		_buttonMessage.gameObject.AddComponent<BoxCollider>(); _buttonMessage.target = gameObject; _buttonMessage.functionName = "OnClickButton";
		DisableButtonMessage();
	}

	public void SetUp(bool hasItem, int count)
	{
		_hasItem = hasItem;
		_count = count;
		_countLabel.text = count.ToString();
		_buttonWidget.color = (hasItem && count > 0) ? Color.white : Color.gray;
	}

	public void ShowButton()
	{
		_slideInout.gameObject.SetActive(true);
		// Snaps out first so the slide-in always starts from off screen.
		_slideInout.SlideOut(true);
		_slideInout.SlideIn();
	}

	public void HideButton(bool hideImmediate = false)
	{
		_slideInout.SlideOut(hideImmediate);
	}

	/// <summary>Looks tapped: gone at once.</summary>
	public void DeactivateButton()
	{
		_slideInout.SlideOut(true);
		_slideInout.gameObject.SetActive(false);
	}

	public void EnableButtonMessage()
	{
		_buttonMessage.GetComponent<Collider>().enabled = true;
	}

	public void DisableButtonMessage()
	{
		_buttonMessage.GetComponent<Collider>().enabled = false;
	}

	private void OnClickButton()
	{
		if (!_hasItem || _count <= 0)
		{
			return;
		}
		if (onClickButton != null)
		{
			onClickButton();
		}
	}
}
