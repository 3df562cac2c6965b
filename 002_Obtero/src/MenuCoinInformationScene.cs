using UnityEngine;
using Obtero.Service;
using Obtero.Models.Data;


/// <summary>
/// Shows the user's paid, free and total coin balances. InitAsync asks the market service for the
/// amounts and finishes initialization in either callback, so the scene opens even when the request
/// fails. StartScene then slides the content in.
/// </summary>
public class MenuCoinInformationScene : SceneRoot
{
    [SerializeField]
    SlideObject     _contentSlideObject;
    [SerializeField]
    UILabel            _paidCoinLabel;
    [SerializeField]
    UILabel            _freeCoinLabel;
    [SerializeField]
    UILabel            _totalCoinLabel;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    public override void InitAsync(System.Action onComplete)
    {
        MarketServiceGenerated.New().CoinInformation(true, (havingAmount, free, paid) =>
        {
            // The "#,0" format groups thousands and drops decimals; 1234567 becomes "1,234,567"
            // with a comma separator.
            _freeCoinLabel.text     = free.ToString("#,0");
            _paidCoinLabel.text     = paid.ToString("#,0");
            _totalCoinLabel.text    = havingAmount.ToString("#,0");

            base.InitAsync(onComplete);
        },(metadata) =>
        {
            // Completes first and then reports the error, so the labels keep their prefab text.
            base.InitAsync(onComplete);
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    public override void StartScene()
    {
        // Slide setup must run before base.StartScene and the slide-in below.
        SlideObject.Ready();
        base.StartScene();

        _contentSlideObject.SlideIn();
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_coin_information");
    }

    public override void OnGlobalNaviBack()
    {
        // メニュー画面に戻る
        SceneManager.Instance.BackScene();
    }
}
