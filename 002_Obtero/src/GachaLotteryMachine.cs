/*
 * Shows one gacha machine inside a group page and reports taps on it. Setup stores the gacha and
 * the tap callback, then draws the machine and its balloon from the given atlases or falls back to
 * a text title. It then shows the group's price and currency icon and picks one of three headings,
 * which also decides where the price sits. NGUI's OnClick message arrives through the required
 * collider and passes the stored gacha to the callback.
 */
using UnityEngine;

//==============================================================================
//
//==============================================================================
// The machine prefab carried a collider for its tap.
[RequireComponent(typeof(BoxCollider))]
public class GachaLotteryMachine : Beltelio.Scene.BaseScript {
    //==============================================================================
    //
    //==============================================================================
    public delegate void TapDelegate(GachaInfo gachaInfo);

    //==============================================================================
    //
    //==============================================================================
    [SerializeField] private UISprite   _balloon;
    [SerializeField] private UISprite   _body;
    [SerializeField] private UILabel    _errorTitleLabel;
    [SerializeField] private Transform _priceRoot;
    [SerializeField] private GachaAmountIcon _icon;
    [SerializeField] private NumberImage _priceNumber;
    [SerializeField] private GameObject _multiDrawRoot;
    [SerializeField] private NumberImage _multiDrawNumber;
    [SerializeField] private GameObject _drawActionRoot;
    [SerializeField] private UILabel _drawActionName;

    private GachaInfo _gachaInfo;
    private TapDelegate _onTap;

    //------------------------------------------------------------------
    public void Setup(UIAtlas wheelAtlas, UIAtlas wheelBalloonAtlas, GachaGroupInfo gachaGroupInfo, GachaInfo gachaInfo, TapDelegate onTap) {
        _gachaInfo = gachaInfo;
        _onTap = onTap;

        //ガチャ画像の設定
        Obtero.Models.Data.GachaData gachaData = _gachaInfo.gachaData;
        // The images are used only if both atlases exist and contain the named sprites; otherwise
        // the error label gets the gacha name and a localized suffix on a second line.
        if (wheelAtlas != null && wheelAtlas.GetSprite(gachaData.gachaWheelImageName) != null
            && wheelBalloonAtlas != null && wheelBalloonAtlas.GetSprite(gachaData.gachaWheelBalloonImageName) != null) {
            _body.atlas = wheelAtlas;
            _body.spriteName = gachaData.gachaWheelImageName;
            _body.MakePixelPerfect();

            _balloon.atlas = wheelBalloonAtlas;
            _balloon.spriteName = gachaData.gachaWheelBalloonImageName;
            _balloon.MakePixelPerfect();

            _errorTitleLabel.gameObject.SetActive(false);
        }
        else {
            _errorTitleLabel.text = gachaData.name + "\n" + Localization.instance.Get("gacha_name_suffix");
        }

        int priceValue;
        int drawCountValue;
        // Price and draw count come from the group, so every machine in a group shows the same
        // values.
        gachaGroupInfo.GetOverridePriceAndDrawNum(gachaInfo, out priceValue, out drawCountValue);

        _icon.Load(gachaGroupInfo.gachaGroup);
        _priceNumber.SetNumber(priceValue);
        
        //見出しの表示と金額の表示の位置を変える
        _drawActionRoot.SetActive(false);
        _multiDrawRoot.SetActive(false);
        Obtero.Models.Data.GachaDrawActionData drawAction = gachaInfo.GetNextDrawActionData();
        // A pending draw action outranks a multi-draw heading; both shift the price right to x 42,
        // while a single draw centres it at x 0.
        if (drawAction != null) {
            _drawActionRoot.SetActive(true);
            _drawActionName.text = drawAction.name;
            _priceRoot.localPosition = new Vector3(42, 73);
        }
        else if (1 < drawCountValue) {
            _multiDrawRoot.SetActive(true);
            _multiDrawNumber.SetNumber(drawCountValue);
            _priceRoot.localPosition = new Vector3(42, 73);
        }
        else {
            // The number is set even though its root stays hidden for single draws.
            _multiDrawNumber.SetNumber(drawCountValue);
            _priceRoot.localPosition = new Vector3(0, 73);
        }
    }

    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    private void OnClick() {
        // The stored GachaInfo, not the group, is passed to the callback; without a callback a tap
        // does nothing.
        if (_onTap != null) {
            _onTap(_gachaInfo);
        }
    }
}
