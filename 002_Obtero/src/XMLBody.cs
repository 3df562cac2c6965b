/*
 * Builds a scrolling document as a stack of rows under this GameObject. Every Add method first
 * calls AddItem, which instantiates the row prefab at the local origin, registers it in items and
 * hides its parts. The method then shows and fills one part, calls ReScaleCollider and finally
 * runs the optional callback. Widths come from the panel found through xmlTextPanel. Rows given a
 * link forward taps through OnClickedOpenLinkItem to onClickedLinkItem, and Clear destroys the
 * rows in items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;

public class XMLBody: MonoBehaviour {

	public delegate void OnClickedLinkItem(string link);

	[SerializeField] private UIScrollView _scrollView;

	private UnityEngine.Object prefab;
	private List<XMLItem> items;
	private XMLTextPanel _xmlTextPanel;


	/// <summary>
	/// Looks on this GameObject first, then up its parents. A found panel is cached, but a missing
	/// one leaves the field null, so it is searched again on every access and callers reading
	/// labelWidth then fail.
	/// </summary>
	public XMLTextPanel xmlTextPanel
	{
		get
		{
			if(_xmlTextPanel == null)
			{
				_xmlTextPanel = this.gameObject.GetComponent<XMLTextPanel>();
				if(_xmlTextPanel == null)
				{
					_xmlTextPanel = NGUITools.FindInParents<XMLTextPanel>(gameObject);
				}
			}
			return _xmlTextPanel;
		}
	}
	
	public XMLItem AddText(string t, int fontSize, string link, string align, int spacingY, Action callback = null)
	{
		var item = AddItem();
		item.label.gameObject.SetActive(true);
		item.label.text = (string.IsNullOrEmpty(t)) ? " " : t;
		item.label.width = xmlTextPanel.labelWidth;
		// A null or unknown align falls through to TopLeft, and "center" uses the Center pivot
		// rather than a top-anchored one.
		switch(align)
		{
			case "right":
				item.label.pivot = UIWidget.Pivot.TopRight;
			break;
			case "center":
				item.label.pivot = UIWidget.Pivot.Center;
			break;
			case "left":
			default:
				item.label.pivot = UIWidget.Pivot.TopLeft;
			break;
		}
		item.label.spacingY = spacingY;

		item.label.Update ();
		item.label.MakePixelPerfect ();
		
		item.label.SetFontSize(fontSize);
		
		// The link string is stored as the row's click value and comes back as the argument of
		// OnClickedOpenLinkItem.
		if(!String.IsNullOrEmpty(link))
		{
			item.AddButton();
			item.SetClickParam(OnClickedOpenLinkItem, link);
		}
		
		item.ReScaleCollider();
		if(callback != null) callback();

		return item;
	}
	
	/// <summary>
	/// The caption is a clone of the row's label, sized freely to its own text. The body label
	/// starts where the caption ends and takes the rest of the panel width, so for labelWidth 600
	/// and a caption 120 wide the body sits at x 120 with width 480. Unlike AddText, this returns
	/// nothing.
	/// </summary>
	public void AddSeparateText(string caption, string text, int fontSize, string link, int spacingY, Action callback = null)
	{
		var item = AddItem();
		item.label.gameObject.SetActive(true);
		
		var captionLabel = ObjectUtil.CloneGameObject(item.label, item.label.transform.parent);
		captionLabel.text = (string.IsNullOrEmpty(caption)) ? " " : caption;
		captionLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		captionLabel.SetFontSize(fontSize);
		captionLabel.Update();
		captionLabel.MakePixelPerfect();
		int labelLeftPosition = captionLabel.width;

		item.label.spacingY = spacingY;
		item.label.transform.localPosition = new Vector3(labelLeftPosition, 0, 0);
		item.label.text = (string.IsNullOrEmpty(text)) ? " " : text;
		item.label.width = xmlTextPanel.labelWidth - labelLeftPosition;
		item.label.Update ();
		item.label.SetFontSize(fontSize);
		item.label.MakePixelPerfect ();

		if(!String.IsNullOrEmpty(link))
		{
			item.AddButton();
			item.SetClickParam(OnClickedOpenLinkItem, link);
		}
		
		item.ReScaleCollider();
		if(callback != null) callback();
	}

	public void AddImage(string imgPath, string link, Action callback = null)
	{
		var item = AddItem();
		item.image.gameObject.SetActive(true);
		// The button is added now, but its click target is set only after the download. Taps
		// before then do nothing, because XMLItem ignores a null handler, and the callback
		// likewise runs only once the image has loaded.
		if(!String.IsNullOrEmpty(link))
		{
			item.AddButton();
		}
		item.ImageLoad(imgPath,xmlTextPanel.labelWidth,delegate {
			item.ReScaleCollider();
			if(!String.IsNullOrEmpty(link))
			{
				item.SetClickParam(OnClickedOpenLinkItem, link);
			}
			if(callback != null) callback();
		});
	}

	/// <summary>
	/// Uses the row's image widget as a blank spacer of the given height across the panel width,
	/// offset by half its width and height. Padding 40 with labelWidth 600 puts it at (300, 20).
	/// </summary>
	public void AddPadding(int padding, Action callback = null)
	{
		var item = AddItem();
		item.image.gameObject.SetActive(true);		
		item.image.height = padding;
		item.image.width = xmlTextPanel.labelWidth;
		int positionX = xmlTextPanel.labelWidth / 2;
		item.image.transform.localPosition = new Vector3(positionX, item.image.height / 2, item.image.transform.localPosition.z);
		item.ReScaleCollider();
		if(callback != null) callback();
	}

	public XMLItem AddTitlePrefab(string title, string styleName, Action callback = null)
	{
		var item = AddItem();
		item.prefab.gameObject.SetActive(true);

		var loadPrefab = (GameObject)Resources.Load("Prefabs/XML/XMLTitle");
		var clonePrefab = ObjectUtil.CloneGameObject(loadPrefab, item.prefab.transform);
		var pref = clonePrefab.GetComponent<XMLTitle>();
		pref.SetParam(title, styleName);

		item.ReScaleCollider();
		if(callback != null) callback();

		return item;
	}

	public void AddHorizontalRulePrefab(Action callback = null)
	{
		var item = AddItem();
		item.prefab.gameObject.SetActive(true);
		
		var loadPrefab = (GameObject)Resources.Load("Prefabs/XML/XMLHorizontalRule");
		ObjectUtil.CloneGameObject(loadPrefab, item.prefab.transform);
		
		item.ReScaleCollider();
		if(callback != null) callback();
	}

	public XMLItem AddLinkButtonPrefab(string title, string link, string width, string paddingheight, XMLLinkButton.ButtonType buttonType, UIScrollView scrollView, Action callback = null)
	{
		var item = AddItem();
		item.prefab.gameObject.SetActive(true);
		
		var loadPrefab = (GameObject)Resources.Load("Prefabs/XML/XMLLinkButton");
		var clonePrefab = ObjectUtil.CloneGameObject(loadPrefab, item.prefab.transform);
		
		var pref = clonePrefab.GetComponent<XMLLinkButton>();
		int tryWidth = -1;
		int tryPaddingHeight = -1;
		// int.TryParse writes 0 on failure, so an empty or non-numeric width or paddingheight
		// arrives as 0, which XMLLinkButton treats as unset just as it would -1.
		int.TryParse(width, out tryWidth);
		int.TryParse(paddingheight, out tryPaddingHeight);
		pref.SetParam(title, xmlTextPanel.labelWidth, tryWidth, tryPaddingHeight, buttonType, OnClickedOpenLinkItem, link, scrollView);
		
		item.ReScaleCollider();
		if(callback != null) callback();

		return item;
	}
	
	public XMLItem AddKoshienHeaderPrefab(string title, Action callback = null)
	{
		var item = AddItem();
		item.prefab.gameObject.SetActive(true);
		
		var loadPrefab = (GameObject)Resources.Load("Prefabs/XML/XMLKoshienHeader");
		var clonePrefab = ObjectUtil.CloneGameObject(loadPrefab, item.prefab.transform);
		
		var pref = clonePrefab.GetComponent<XMLKoshienHeader>();
		pref.SetParam(title);
		
		item.ReScaleCollider();
		if(callback != null) callback();
		
		return item;
	}

	/// <summary>
	/// The row prefab and the list are created lazily on first use and are kept across Clear.
	/// </summary>
	private XMLItem AddItem()
	{	
		if(prefab == null)
		{
			prefab = Resources.Load("Prefabs/XML/XMLItem");
		}
		if(items == null)
		{
			items = new List<XMLItem>();
		}

		GameObject itemObject = (GameObject)UnityEngine.Object.Instantiate(prefab);

		itemObject.transform.parent = this.gameObject.transform;
		itemObject.transform.localPosition = new Vector3(0, 0, 0);
		itemObject.transform.localScale = new Vector3(1f, 1f, 1f);

		XMLItem comp = itemObject.GetComponent<XMLItem>();
		items.Add(comp);
		
		// Names are the zero-padded list index, so the thirteenth row becomes XMLItem0012.
		comp.name = string.Format("XMLItem{0:D4}", items.Count - 1);
		
		// XMLItem requires UIDragScrollView, so this lookup finds one, and dragging a row moves
		// this body's scroll view.
		var dragScrollView = comp.GetComponent<UIDragScrollView>();
		dragScrollView.scrollView = this._scrollView;		
		comp.label.gameObject.SetActive(false);
		comp.image.gameObject.SetActive(false);
		comp.prefab.gameObject.SetActive(false);


		return comp;
	}
	public void Clear()
	{
		if(items==null) return;
		foreach(var item in items){
			Destroy(item.gameObject);
		}
		items.Clear();
	}

	public void OnClickedOpenLinkItem(object val)
	{
		// Both click sources pass the link as an object; a null value or a missing listener is
		// ignored.
		if((onClickedLinkItem != null) && (val != null))
		{
			onClickedLinkItem((string)val);
		}
	}

	public OnClickedLinkItem onClickedLinkItem;
}
