/*
 * A coloured link button cloned into a row. SetParam sizes the background either around the label
 * or to a fixed width, centres both within the panel width, colours them by ButtonType and stores
 * the tap target. Awake wires the object's own taps to OnClickItem, which hands the stored link to
 * that target. OnPressItem and OnReleaseItem tween both colours over 0.2 seconds.
 */
using UnityEngine;
using Beltelio.Scene;

public class XMLLinkButton : BaseScript
{
	public enum ButtonType
	{
		Blue,
		Pink,
	}
	
	/// <summary>
	/// Each ButtonType has a release and a press background colour and a release label colour; the
	/// pressed label is always white.
	/// </summary>
	private static readonly Color BLUE_BUTTON_RELEASE = Beltelio.Util.ColorUtil.RGBAToColor(186, 228, 255, 255);
	private static readonly Color BLUE_BUTTON_PRESS = Beltelio.Util.ColorUtil.RGBAToColor(47, 169, 255, 255);
	private static readonly Color BLUE_LABEL_RELEASE = Beltelio.Util.ColorUtil.RGBAToColor(0, 113, 229, 255);
	private static readonly Color PINK_BUTTON_RELEASE = Beltelio.Util.ColorUtil.RGBAToColor(255, 221, 255, 255);
	private static readonly Color PINK_BUTTON_PRESS = Beltelio.Util.ColorUtil.RGBAToColor(255, 68, 153, 255);
	private static readonly Color PINK_LABEL_RELEASE = Beltelio.Util.ColorUtil.RGBAToColor(255, 17, 119, 255);

	public delegate void OnClick(object val);

	// ラベル左右の余白
	private const int LABEL_PADDING_WIDTH = 63;

	[SerializeField] private UILabel _label;
	[SerializeField] private UISprite _buttonBGSprite;
	[SerializeField] private UIDragScrollView _dragScrollView;

	private OnClick _onClick;
	private object _link;
	private ButtonType _buttonType;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the button's own tap
		WireTaps(new GameObject[] { gameObject }, new string[] { "OnClickItem" });
	}

	public void SetParam(string title, int panelWidth, int buttonWidth, int paddingHeight, ButtonType buttonType, OnClick onClick = null, object link = null, UIScrollView scrollView = null)
	{
		_buttonType = buttonType;
		_label.text = title;
		_label.color = GetLabelColor();
		_label.Update();
		_label.MakePixelPerfect();
		
		// A width of 0 or less sizes the background to the label plus 63 on each side, so a
		// 200-wide label gives 326. A set width instead caps the label through LabelWidthResizer
		// at 50 less, so 300 gives 250.
		if(buttonWidth <= 0)
		{
			_buttonBGSprite.width = LABEL_PADDING_WIDTH + _label.width + LABEL_PADDING_WIDTH;
		}
		else
		{
			_buttonBGSprite.width = buttonWidth;
			LabelWidthResizer resizer = _label.GetComponent<LabelWidthResizer>();
			if(resizer != null)
			{
				//サイズ指定の場合はテキストサイズのパディングが適用されないのでラベルの左右にマージン式
				resizer.maxWidth = _buttonBGSprite.width - 50;
				resizer.SetSize(_label.width);
			}
		}
		
		// 値指定の場合はパディングを適用する
		var sprite = GetComponent<UISprite>();
		// The root sprite's height changes only for a positive value and only if the root has a
		// UISprite.
		if(paddingHeight > 0 && sprite != null)
		{
			sprite.height = paddingHeight;
		}
		
		_buttonBGSprite.color = GetButtonColor();
		_buttonBGSprite.Update();
		_buttonBGSprite.MakePixelPerfect();
		
		// 左端座標よりWidthの半分の値の位置にセッティングすることで、パネルの左端の少し内側から表示するようにする
		int ButtonLeftPos = (panelWidth - _buttonBGSprite.width) / 2;
		_buttonBGSprite.transform.localPosition = new Vector3(ButtonLeftPos, 0f, 0f);
		// For panelWidth 600 and a 326-wide background, the button sits at x 137; the label is
		// centred by its scaled width and raised 3 units.
		float labelLeftPos = (panelWidth - (_label.width * _label.transform.localScale.x)) / 2.0f;
		_label.transform.localPosition = new Vector3(labelLeftPos, 3f, 0f);
			
		if(scrollView != null)
		{
			_dragScrollView.scrollView = scrollView;
		}
		
		// Handler and link are kept only as a pair; if either is null, earlier values stay, and a
		// fresh button does nothing on tap.
		if(onClick != null && link != null)
		{
			_onClick = onClick;
			_link = link;
		}
	}
	
	public void OnClickItem()
	{
		if(_onClick != null)
		{
			_onClick(_link);
		}
	}

	public void OnPressItem()
	{
		Holoville.HOTween.HOTween.To(_buttonBGSprite, 0.2f, new Holoville.HOTween.TweenParms().Prop("color", GetButtonColor(false)));
		Holoville.HOTween.HOTween.To(_label, 0.2f, new Holoville.HOTween.TweenParms().Prop("color", GetLabelColor(false)));
	}
	
	public void OnReleaseItem()
	{
		Holoville.HOTween.HOTween.To(_buttonBGSprite, 0.2f, new Holoville.HOTween.TweenParms().Prop("color", GetButtonColor(true)));
		Holoville.HOTween.HOTween.To(_label, 0.2f, new Holoville.HOTween.TweenParms().Prop("color", GetLabelColor(true)));
	}
	
	/// <summary>
	/// True picks the release colour and false the press colour; an unknown type falls back to
	/// Blue.
	/// </summary>
	private Color GetButtonColor(bool releaseOrPress = true)
	{
		switch(_buttonType)
		{
			case ButtonType.Pink:
				return releaseOrPress ? PINK_BUTTON_RELEASE : PINK_BUTTON_PRESS;

			case ButtonType.Blue:
			default:
				return releaseOrPress ? BLUE_BUTTON_RELEASE : BLUE_BUTTON_PRESS;
		}
	}
	
	private Color GetLabelColor(bool releaseOrPress = true)
	{
		switch(_buttonType)
		{
			case ButtonType.Pink:
				return releaseOrPress ? PINK_LABEL_RELEASE : Color.white;

			case ButtonType.Blue:
			default:
				return releaseOrPress ? BLUE_LABEL_RELEASE : Color.white;
		}
	}
}
