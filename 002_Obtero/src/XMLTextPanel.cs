/*
 * Builds a scrollable rich-text panel from an XML string and reports when layout is done.
 * CoCreateXmlPanel clears earlier content, escapes stray ampersands, parses the text and hands
 * each top-level node to the body with OnCompleteAddNode as its completion callback. _nodeCount
 * tracks pending nodes, and each li inside a ul adds one more. At zero, a table reposition is
 * requested once scrolling stops. OnReposition then re-enables the panel and scroll bars, applies
 * the offsets recorded for some prefabs and calls the callback with true. On a parse error the
 * callback gets false through a localized dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;
using System.Text.RegularExpressions;

public class XMLTextPanel : Beltelio.Scene.BaseScript
{
    [SerializeField]
    public XMLBody body;
    [SerializeField]
    public UITable bodyContainerTable;
    [SerializeField]
    public int labelWidth;
    [SerializeField]
    public UIScrollView _scrollView;

    private string _source = string.Empty;
    /// <summary>
    /// A new style is made for each build, and a style node only affects the nodes that come after
    /// it, since the later nodes read their defaults from it.
    /// </summary>
    private XMLStyle _xmlStyle;

    /// <summary>
    /// Consumed by OnReposition or by the error dialog's handler and cleared after use.
    /// </summary>
    private Action<bool> callback;

    public string source
    {
        get { return _source; }
    }

    /// <summary>
    /// Counts top-level nodes plus li items still waiting for completion; reaching zero triggers
    /// Reposition.
    /// </summary>
    private int _nodeCount;

    /// <summary>
    /// Waits while the child scroll view still has momentum, plus one more frame, and then starts
    /// the routine instead of yielding it, so waiting on this coroutine covers the routine only up
    /// to its first yield.
    /// </summary>
    private IEnumerator CoWaitForStopDraggable(IEnumerator action)
    {
        var dragPanel = gameObject.GetComponentInChildren<UIScrollView>();
        if (dragPanel != null)
        {
            while (dragPanel.currentMomentum != Vector3.zero)
            {
                Debug.Log(dragPanel.currentMomentum.ToString());
                yield return 0;
            }
        }
        yield return 0;
        StartCoroutine(action);

    }

    /// <summary>
    /// リストをクリアします（ローディング用です）
    /// </summary>
    public Coroutine Clear(bool immediatelyClear = false)
    {
        // Link taps are cut off at once, even when the clearing itself is deferred.
        body.onClickedLinkItem = null;

        // The immediate path skips the momentum wait and returns null, which a caller can still
        // yield on.
        if (immediatelyClear)
        {
            body.Clear();
            bodyContainerTable.Reposition();
            return null;
        }
        return StartCoroutine(CoWaitForStopDraggable(CoClear()));
    }

    private IEnumerator CoClear()
    {
        body.Clear();
        bodyContainerTable.Reposition();
        yield return null;
    }

    private Coroutine Reposition()
    {
        return StartCoroutine(CoWaitForStopDraggable(CoReposition()));
    }

    private IEnumerator CoReposition()
    {
        bodyContainerTable.repositionNow = true;
        yield return null;
    }

    private List<RePositionAfterTableReposition> _repositionAfterTableRepositions = new List<RePositionAfterTableReposition>();
    /// <summary>
    /// Pairs a transform with an offset that is added to its local position after the table has
    /// laid it out, so the table's placement is shifted rather than replaced.
    /// </summary>
    private class RePositionAfterTableReposition
    {
        public Transform trans;
        public Vector3 diffPosition;

        public RePositionAfterTableReposition(Transform inTrans, Vector3 inDiffPosition)
        {
            this.trans = inTrans;
            this.diffPosition = inDiffPosition;
        }
    }
    
    /// <summary>
    /// Unsubscribes itself, so a later table reposition that no build started does not apply the
    /// offsets or the callback again.
    /// </summary>
    private void OnReposition()
    {
        if (_scrollView.verticalScrollBar != null)
        {
            _scrollView.verticalScrollBar.enabled = true;
        }
        _scrollView.UpdateScrollbars(true);
        _scrollView.ResetPosition();

        bodyContainerTable.onReposition -= OnReposition;

        var panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.enabled = true;
        }

        // Offsets are added to the positions the table has just set, so a title the table placed
        // at x=0 ends up at x=-17.
        foreach (var rePositionAfterTableReposition in _repositionAfterTableRepositions)
        {
            rePositionAfterTableReposition.trans.localPosition = rePositionAfterTableReposition.trans.localPosition + rePositionAfterTableReposition.diffPosition;
        }
        if (callback != null)
        {
            callback(true);
            callback = null;
        }
    }

    public Coroutine CreateXmlPanel(string source, XMLBody.OnClickedLinkItem openLink, Action<bool> callback = null)
    {
        return StartCoroutine(CoCreateXmlPanel(source, openLink, callback));
    }
    

    public IEnumerator CoCreateXmlPanel(string source, XMLBody.OnClickedLinkItem openLink, Action<bool> callback)
    {
        _xmlStyle = new XMLStyle();
        // Offsets from the previous build are dropped before new prefabs record their own.
        _repositionAfterTableRepositions.Clear();

        var panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            // The panel stays disabled while content is built, and OnReposition enables it again.
            panel.enabled = false;
        }
        this.callback = callback;

        // Only a panel that already holds a source is cleared, and the build waits for that clear
        // first.
        if (this.source != string.Empty)
        {
            yield return Clear();
        }

        // Subscribed before any node is added, so the reposition requested by the final completion
        // reaches OnReposition.
        bodyContainerTable.onReposition += OnReposition;
        // Stores the raw text from before the replacements below, and it is kept even if parsing
        // then fails.
        _source = source;

        try
        {
            // Every ampersand that does not begin an entity is escaped so the XML parser accepts
            // it. For example, "a & b" becomes "a &amp; b", while "&lt;" and "&#38;" stay as they
            // are.
            source = SourceReplacer.GetInstance().Replace(source);

            //& の解析
            var tMat = new System.Text.RegularExpressions.Regex(@"&(?![A-Za-z0-9]+;|#[0-9]+;|#x[A-Fa-f0-9]+;)");
            source = tMat.Replace(source, @"&amp;");

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(new StringReader(source));
            
            // The children of the document's first child node are processed, and each of them
            // counts as one pending completion.
            XmlNodeList xmlNodeList = xmldoc.ChildNodes[0].ChildNodes;
            _nodeCount = xmlNodeList.Count;
            foreach (XmlNode node in xmlNodeList)
            {
                switch (node.Name)
                {
                    case "style":
                        _xmlStyle.SetStyle(node.InnerText);
                        bodyContainerTable.padding = _xmlStyle.GetXMLTableStyle().padding;
                        // A style node has nothing to build, so it completes at once.
                        OnCompleteAddNode();
                        break;
                    // AddPrefab must complete the node for each type it handles; an unknown type
                    // is completed at once.
                    case "prefab":
                        AddPrefab(body, node);
                        break;
                    case "div":
                        var tempStyleName = GetAttribute(node, "style");
                        var textStyle = _xmlStyle.GetTextStyle(tempStyleName);
                        body.AddText(CreateDivTextWithColor(node, textStyle.color),GetFontSizeAttribute(node, textStyle.size),GetLinkAttribute(node),GetAlignAttribute(node, textStyle.align),textStyle.spacingY,OnCompleteAddNode);
                        break;
                    case "img":
                        // A missing src attribute throws here, which ends in the catch below.
                        body.AddImage(node.Attributes.GetNamedItem("src").Value,GetLinkAttribute(node),OnCompleteAddNode);
                        break;
                    case "padding":
                        body.AddPadding(GetPaddingValueAttribute(node),OnCompleteAddNode);
                        break;
                    case "ul":
                        // Each li adds to _nodeCount before its item is requested, and the ul
                        // completes afterwards. With a ul of 3 items and one div, the count runs
                        // 2, then 5, then 4 after the ul completes, and reaches 0 after the four
                        // item completions.
                        CreateUlText(ref body, node, GetAttribute(node, "style"));
                        OnCompleteAddNode();
                        break;
                    default:
                        Debug.Log("未対応Node:" + node.Name);
                        OnCompleteAddNode();
                        break;
                }
            }

            // A build that fails before this point does not set the link handler.
            body.onClickedLinkItem = openLink;
        }
        catch (Exception e)
        {
            Debug.LogError("failed create xmlTextPanel" + "\n" + e);
            var errorMessage = Localization.instance.Get("xml_parse_error_body");
            var systemMessageManager = Beltelio.Singleton<SystemMessageManager>.Instance;
            systemMessageManager.OpenDialog(Localization.instance.Get("xml_parse_error_title"), errorMessage, SystemMessageManager.DialogButtonType.Ok, null, SeId.Button, SystemMessageManager.DialogButtonType.None, null, SeId.Button, () =>
            {
                if (callback != null)
                {
                    callback(false);
                    this.callback = null;
                }
            });
        }
    }

    private void OnCompleteAddNode()
    {
        // With three pending nodes, the third call takes the count from 1 to 0 and starts
        // Reposition, and any further calls go negative without effect.
        if (--_nodeCount == 0)
        {
            Reposition();
        }
    }

    private void CreateUlText(ref XMLBody body, XmlNode node, string style)
    {
        // Starts from the named list style, then lets the node's color, type-str and font-size
        // attributes override it.
        var listStyle = _xmlStyle.GetListStyle(style);
        var liColor = listStyle.color;
        var typeStr = listStyle.listType;
        var fontsize = listStyle.size;
        var spacingY = listStyle.spacingY;

        var tempColor = node.Attributes.GetNamedItem("color");
        // Only a seven-character color is taken, with its first character dropped, and the rest
        // becomes the tag inside the brackets.
        if (tempColor != null && tempColor.Value.Length == 7)
        {
            liColor = tempColor.Value.Substring(1);
        }

        var tempTypeStr = node.Attributes.GetNamedItem("type-str");
        if (tempTypeStr != null)
        {
            typeStr = tempTypeStr.Value;
        }

        fontsize = GetFontSizeAttribute(node, fontsize);

        bool outside = true;
        var stylePosition = node.Attributes.GetNamedItem("style-position");
        if (stylePosition != null)
        {
            // Any value other than exactly "inside" keeps the marker as a separate text beside the
            // item, wrapped in its own color tags.
            outside = (stylePosition.Value.CompareTo("inside") != 0);
        }
        else
        {
            outside = true;
        }

        if (node.HasChildNodes)
        {
            foreach (XmlNode liNode in node.ChildNodes)
            {
                if (liNode.Name == "li")
                {
                    _nodeCount++;
                    if (outside)
                    {
                        body.AddSeparateText("[" + liColor + "]" + typeStr + "[-]", CreateDivTextWithColor(liNode, liColor),fontsize,GetLinkAttribute(liNode),spacingY,OnCompleteAddNode);
                    }
                    else
                    {
                        body.AddText(CreateDivTextWithColor(liNode, liColor),fontsize,GetLinkAttribute(liNode),GetAttribute(liNode, "align"),spacingY,OnCompleteAddNode);
                    }
                }
            }
        }
    }

    private string CreateDivTextWithColor(XmlNode node, string color)
    {
        // Wraps the whole text in one color tag, so color "112233" and text "Hi" give
        // "[112233]Hi[-]".
        return string.Format("[{0}]{1}[-]", color, CreateDivTextWithColor(node));
    }

    /// <summary>
    /// Flattens text depth-first. A span with a seven-character color gets its own color tags, and
    /// every other node contributes only its text, so '&lt;span color="#112233"&gt;x&lt;/span&gt;y'
    /// becomes "[112233]x[-]y".
    /// </summary>
    private string CreateDivTextWithColor(XmlNode node)
    {
        if (node.HasChildNodes)
        {
            string text = string.Empty;
            
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "span")
                {
                    string spanColor = string.Empty;
                    var color = childNode.Attributes.GetNamedItem("color");
                    if (color != null && color.Value.Length == 7)
                    {
                        spanColor = "[" + color.Value.Substring(1) + "]";
                    }
                    if(string.IsNullOrEmpty(spanColor) )
                    {
                        text += CreateDivTextWithColor(childNode);
                    }
                    else
                    {
                        text += spanColor + CreateDivTextWithColor(childNode) + "[-]";
                    }
                }
                else
                {
                    text += CreateDivTextWithColor(childNode);
                }
               
            }
            
            return text;
        }
        else
        {
            return node.InnerText;
        }
    }

    private string GetLinkAttribute(XmlNode node)
    {
        var tempLink = node.Attributes.GetNamedItem("link");
        return tempLink != null ? tempLink.Value : string.Empty;
    }

    /// <summary>
    /// Falls back to the default when font-size is missing or not an integer, so "12px" gives the
    /// default.
    /// </summary>
    private int GetFontSizeAttribute(XmlNode node, int defaultFontSize)
    {
        var tempFontSize = node.Attributes.GetNamedItem("font-size");
        var fontSizeStr = tempFontSize != null ? tempFontSize.Value : string.Empty;

        int fontSize = 0;
        if (!string.IsNullOrEmpty(fontSizeStr) && int.TryParse(fontSizeStr, out fontSize))
        {
            return fontSize;
        }
        else
        {
            return defaultFontSize;
        }
    }

    private string GetAlignAttribute(XmlNode node, string defaultAlign)
    {
        string tempAlign = GetAttribute(node, "align");
        if (string.IsNullOrEmpty(tempAlign))
        {
            return defaultAlign;
        }
        return tempAlign;
    }

    /// <summary>
    /// A missing attribute gives an empty string, which the callers treat as "use the style
    /// default".
    /// </summary>
    private string GetAttribute(XmlNode node, string name)
    {
        var tempAttr = node.Attributes.GetNamedItem(name);
        return tempAttr == null ? string.Empty : tempAttr.Value;
    }

    /// <summary>
    /// An explicit integer value wins, while a missing or non-integer value falls back to the
    /// padding style named by the style attribute.
    /// </summary>
    private int GetPaddingValueAttribute(XmlNode node)
    {
        string valueStr = GetAttribute(node, "value");
        string styleName = GetAttribute(node, "style");

        if (string.IsNullOrEmpty(valueStr))
        {
            return _xmlStyle.GetPaddingStyle(styleName).value;
        }

        int value;
        if (!int.TryParse(valueStr, out value))
        {
            return _xmlStyle.GetPaddingStyle(styleName).value;
        }
        else
        {
            return value;
        }
    }

    /// <summary>
    /// Each handled type passes OnCompleteAddNode to the body. koshien-header and title items also
    /// record a -17 x offset that is applied after layout.
    /// </summary>
    private void AddPrefab(XMLBody body, XmlNode node)
    {
        XMLItem item;

        string type = GetAttribute(node, "type");
        switch (type)
        {
            case "koshien-header":
                item = body.AddKoshienHeaderPrefab(GetAttribute(node, "value"), OnCompleteAddNode);
                _repositionAfterTableRepositions.Add(new RePositionAfterTableReposition(item.transform,  new Vector3(-17, 0, 0)));
                break;
            case "title":
                item = body.AddTitlePrefab(GetAttribute(node, "value"),GetAttribute(node, "style"),OnCompleteAddNode);
                _repositionAfterTableRepositions.Add(new RePositionAfterTableReposition(item.transform,  new Vector3(-17, 0, 0)));
                break;
            case "link-button":
                item = body.AddLinkButtonPrefab(GetAttribute(node, "value"),GetAttribute(node, "link"),GetAttribute(node, "width"),GetAttribute(node, "height"),XMLLinkButton.ButtonType.Blue,_scrollView,OnCompleteAddNode);
                break;
            case "link-button-pink":
                item = body.AddLinkButtonPrefab(GetAttribute(node, "value"), GetAttribute(node, "link"), GetAttribute(node, "width"), GetAttribute(node, "height"), XMLLinkButton.ButtonType.Pink, _scrollView, OnCompleteAddNode);
                break;
            case "hr":
                body.AddHorizontalRulePrefab(OnCompleteAddNode);
                break;
            default:
                Debug.Log(string.Format("<prefab> TAG的 type={0} 未定義", type));
                OnCompleteAddNode();
                break;
        }
    }

    /// <summary>
    /// Clears at once without waiting for scroll momentum, and drops the recorded offsets before
    /// the base reset.
    /// </summary>
    public override void Format()
    {
        Clear(true);
        _repositionAfterTableRepositions.Clear();
        base.Format();
    }
}
