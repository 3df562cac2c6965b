using UnityEngine;
using Obtero.Service;
using Obtero.Models.Data;


/// <summary>
/// Shows the user's paid, free and total gold balances. InitAsync requests them from the market
/// service and completes initialization on success or failure alike. StartScene then slides the
/// content in. Back returns to the previous scene.
/// </summary>
public class MenuGoldInformationScene : SceneRoot
{
    [SerializeField]
    SlideObject     _contentSlideObject;
    [SerializeField]
    UILabel            _paidGoldLabel;
    [SerializeField]
    UILabel            _freeGoldLabel;
    [SerializeField]
    UILabel            _totalGoldLabel;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    public override void InitAsync(System.Action onComplete)
    {
        MarketServiceGenerated.New().GoldInformation(true, (havingAmount, free, paid) =>
        {
            // "#,0" groups thousands without decimals: 98765 is shown as "98,765".
            _freeGoldLabel.text     = free.ToString("#,0");
            _paidGoldLabel.text     = paid.ToString("#,0");
            _totalGoldLabel.text    = havingAmount.ToString("#,0");

            base.InitAsync(onComplete);
        },(metadata) =>
        {
            // Initialization completes before the error is handled, so a failed request still
            // opens the scene.
            base.InitAsync(onComplete);
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    public override void StartScene()
    {
        // Slide state is prepared before the base start so the content can slide in right after.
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
        return Localization.instance.Get("header_gold_information");
    }

    public override void OnGlobalNaviBack()
    {
        // メニュー画面に戻る
        SceneManager.Instance.BackScene();
    }
}
