/*
 * Holds one set of default style objects per instance and lets SetStyle apply a named preset. Only
 * the first SetStyle call has any effect, even when it names an unknown preset, which leaves every
 * default in place and still blocks later calls. The getters hand back the stored objects
 * themselves, so a change a caller makes to one shows up for every later caller.
 */
using UnityEngine;

public class XMLStyle {
	
	public class XMLTableStyle {
		public Vector2 padding = new Vector2(0f, -2f);	
	}

	public class TextStyleBase{
		public int spacingY = 0;
		public string color = "ffffff";
		public int size = 28;
	}
	public class TextStyle : TextStyleBase{
		public string align= "left";
	}
	public class ListStyle : TextStyleBase{
		public string listType= "・";
	}
	
	public class PaddingStyle
	{
		public int value = 40;
	}
	
	private bool isSetStyle = false;
	
	private XMLStyle.XMLTableStyle defaultXMLTableStyle = new XMLStyle.XMLTableStyle();
	private XMLStyle.TextStyle defaultTextStyle = new XMLStyle.TextStyle();
	private XMLStyle.TextStyle dateTextStyle = new XMLStyle.TextStyle();
	private XMLStyle.ListStyle defaultListStyle = new XMLStyle.ListStyle();
	private XMLStyle.ListStyle noteListStyle = new XMLStyle.ListStyle();

	private XMLStyle.PaddingStyle defaultPaddingStyle = new XMLStyle.PaddingStyle();

	public void SetStyle(string style){
		if(isSetStyle) return;
		
		isSetStyle = true;
		
		switch (style) {
			case "news":
				// デフォルトテキスト
				defaultTextStyle.size = 26;
				defaultTextStyle.color = "343434";
				defaultTextStyle.align = "left";
				defaultTextStyle.spacingY = 5;
				// 日付テキスト
				dateTextStyle.size = 28;
				dateTextStyle.color = "0050ff";
				dateTextStyle.align = "center";
				// デフォルトリスト
				defaultListStyle.listType = "・";
				defaultListStyle.size = 26;
				defaultListStyle.color = "343434";
				defaultListStyle.spacingY = 5;
				// 表組み
				defaultXMLTableStyle.padding = new Vector2(0f, 2f);
				// 注釈リスト
				noteListStyle.listType = "※";
				noteListStyle.size = 23;
				noteListStyle.color = "555555";
				noteListStyle.spacingY = 3;
				break;
			default:
				break;
		}
	}
	
	public XMLStyle.XMLTableStyle GetXMLTableStyle(){
		return defaultXMLTableStyle;
	}
	
	/// <summary>
	/// Only "date" picks the date style; null or any other name gets the default text style.
	/// </summary>
	public XMLStyle.TextStyle GetTextStyle(string style){
		switch (style) {
			case "date":
				return dateTextStyle;
			default:
				return defaultTextStyle;
		}
	}
	
	/// <summary>
	/// Only "note" selects the note list; every other name, null included, gets the default list.
	/// </summary>
	public XMLStyle.ListStyle GetListStyle(string style){
		switch (style) {
			case "note":
				return noteListStyle;
			default:
				return defaultListStyle;
		}
	}

	/// <summary>
	/// Every name, including null, returns the single padding style.
	/// </summary>
	public XMLStyle.PaddingStyle GetPaddingStyle(string style){
		switch (style) {
			default:
				return defaultPaddingStyle;
		}
	}
}
