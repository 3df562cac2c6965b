/*
 * Shows the detail view of one subject item: the sender face, the border color, the receive date,
 * one of the header variants, and a body whose height sets the scroll panel and scroll bar. SetUp
 * drives all of this from a SubjectItemDataBase and the chosen HeaderType and BodyHeight. The
 * arrays sized by BodyHeight are indexed by the enum's integer value.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Models.Data;
using UnityEngine;

public class SubjectItemDetail : BaseScript
{
    [SerializeField]
    private SlideObject _slideObject;
    [SerializeField]
    private XMLTextPanel _xmlTextPanel;
    [SerializeField]
    private UISprite _face;
    [SerializeField]
    private NumberImage _year;
    [SerializeField]
    private NumberImage _month;
    [SerializeField]
    private NumberImage _day;
    [SerializeField]
    private UISprite[] _borders;
    [SerializeField]
    private UIScrollBar _scrollbar;
    private const int SCROLL_BAR_OFFSET = 2;
    [SerializeField]
    private UIPanel _panel;
    private SubjectItemDataBase _data;

    /// <summary>
    /// Indexed by HeaderType: entry 0 for Normal and entry 1 for User.
    /// </summary>
    [SerializeField]
    private SubjectItemDetailHeaderBase[] _headers = new SubjectItemDetailHeaderBase[2];
    /// <summary>
    /// This array and the two below hold one entry per BodyHeight value.
    /// </summary>
    [SerializeField]
    private GameObject[] _backgroundRoot = new GameObject[System.Enum.GetValues(typeof(BodyHeight)).Length];
    [SerializeField]
    private int[] _scrollBarHeihgt = new int[System.Enum.GetValues(typeof(BodyHeight)).Length];
    [SerializeField]
    private int[] _panelHeihgt = new int[System.Enum.GetValues(typeof(BodyHeight)).Length];
    /// <summary>
    /// Local Y of the scroll panel's top edge; SetUpBodyHeight subtracts half the panel height from
    /// it to place the panel.
    /// </summary>
    [SerializeField]
    private int _panelOffsetPosY = 340;

    public SlideObject slideObject{
        get{ return this._slideObject; }
    }
    public XMLTextPanel xmlTextPanel{
        get{ return this._xmlTextPanel; }
    }
    public UIScrollBar scrollbar{
        get{ return this._scrollbar;}
    }
    public UIPanel scrollPanel{
        get{ return this._panel;}
    }
    public SubjectItemDataBase data
    {
        get { return _data; }
    }

    public enum HeaderType {
        Normal,
        User
    }

    public enum BodyHeight {
        Normal,
        Short
    }

    /// <summary>
    /// SubjectItemDataBaseを受け取ってセットアップする
    /// </summary>
    public void SetUp(SubjectItemDataBase data, HeaderType headerType, BodyHeight bodyHeight = BodyHeight.Normal)
    {
        _data = data;

        // キャラクターや背景色切り替え
        SetSenderFaceSpriteNmae(_data.characterId);
        SetSenderFaceBackgroundSpriteNmae(_data.viewType);

        // 送信日時
        var dateTime = _data.receiveTime;
        // Each date digit widget is optional, and a missing one is skipped.
        if (_year != null)
        {
            _year.SetNumber(dateTime.Year);
        }
        if (_month != null)
        {
            _month.SetNumber(dateTime.Month);
        }
        if (_day != null)
        {
            _day.SetNumber(dateTime.Day);
        }
        
        //ヘッダ
        for (var i = 0; i < _headers.Length; ++i)
        {
            var header = _headers[i];
            if (header != null)
            {
                if (i == (int)headerType)
                {
                    header.gameObject.SetActive(true);
                    header.SetUp(data);
                }
                else
                {
                    header.gameObject.SetActive(false);
                }
            }
        }
        //ボディ（背景の大きさなど）
        SetUpBodyHeight(bodyHeight);
    }

    void SetUpBodyHeight(BodyHeight bodyHeight)
    {
        var bodyHeightIndex = (int)bodyHeight;
        //ボディ背景
        for (var i = 0; i < _backgroundRoot.Length; ++i)
        {
            var panel = _backgroundRoot[i];
            if (panel != null)
            {
                panel.SetActive(i == bodyHeightIndex);
            }
        }
        //スクロールパネル
        if (bodyHeightIndex < _panelHeihgt.Length)
        {
            var panelHeihgt = _panelHeihgt[bodyHeightIndex];
            //スクロールパネルの座標調整
            _panel.transform.localPosition = new Vector3(0, _panelOffsetPosY - panelHeihgt / 2, 0);
            
            //スクロールパネルのクリッピングの大きさ調整
            var clip = _panel.clipRange;
            clip.y = 0;//スクロールパネルの座標でクリップ座標を相殺しているため、0になる
            clip.w = panelHeihgt;
            _panel.clipRange = clip;
        }

        //スクロールバー
        if (bodyHeightIndex < _scrollBarHeihgt.Length)
        {
            var scrollbarHeight = _scrollBarHeihgt[bodyHeightIndex];
            if (scrollbar != null)
            {
                scrollbar.backgroundWidget.height = scrollbarHeight;
                // The foreground is 2 taller than the background, and barSize 1 resets the bar to
                // full size.
                scrollbar.foregroundWidget.height = scrollbarHeight + 2;
                scrollbar.barSize = 1;
            }
        }
    }

    /// <summary>
    /// Loads the sprite from an asset bundle. Once loading completes, the sprite is made
    /// pixel-perfect so its size matches the loaded image.
    /// </summary>
    private void SetSenderFaceSpriteNmae(int characterId)
    {
        if (_face != null)
        {
            AssetInfo assetInfo = Obtero.Assets.AssetInfo.GetActivityListIconAssetInfo();
            _face.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(characterId)).OnCompleted(operation =>
                {
                    _face.MakePixelPerfect();
                });
        }
    }

    private void SetSenderFaceBackgroundSpriteNmae(SubjectItemDataBase.ViewType type)
    {
        // The color name is built from the view type's integer value, so value 2 gives
        // bg_subject_item_detail_border_2. The color is applied to every non-null border.
        var borderColorName = string.Format("bg_subject_item_detail_border_{0}", (int)type);
        var borderColor = ColorSelector.GetColorByName(borderColorName);
        foreach (var border in _borders)
        {
            if (border != null)
            {
                border.color = borderColor;
            }
        }
    }

    /// <summary>
    /// Exchanges the two references the callers hold; the objects themselves are unchanged.
    /// </summary>
    public static void Swap(ref SubjectItemDetail a, ref SubjectItemDetail b) {
        SubjectItemDetail temp = a;
        a = b;
        b = temp;
    }
}
