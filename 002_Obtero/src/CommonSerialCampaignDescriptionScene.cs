/*
 * Shows the notice of one serial campaign. InitWithParam expects the campaign id as a boxed int,
 * fetches that campaign's detail from the serial service and builds an XML text panel from its
 * notice. A loading overlay covers the build, and either a failed build or a non-int parameter
 * cancels the scene's loading.
 */
using Obtero.Models.Data;
using UnityEngine;

public class CommonSerialCampaignDescriptionScene : SceneRoot
{
    [SerializeField]
    private XMLTextPanel _xmlTextPanel;

    private int _commonSerialCampaignId;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // Any other parameter, including null or a boxed long, cancels loading instead of
        // fetching.
        if (sceneParam is int)
        {
            var commonSerialCampaignId = (int) sceneParam;
            Debug.Log(commonSerialCampaignId);
            Obtero.Service.CommonSerialCampaignServiceGenerated
                .New()
                .Detail(commonSerialCampaignId,
                        serialData => CreateXmlPanel(serialData.notice),
                        metadata => Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata));
        }
        else
        {
            Beltelio.Singleton<SceneManager>.Instance.CancelLoading();
        }
    }

    private void CreateXmlPanel(string xml)
    {
        Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();
        // OpenLink handles links tapped inside the panel; the last callback reports whether the
        // build succeeded.
        _xmlTextPanel.CreateXmlPanel(xml,
                                     OpenLink,
                                     isSuccess =>
                                     {
                                         if (!isSuccess)
                                         {
                                             Beltelio.Singleton<SceneManager>.Instance.CancelLoading();
                                         }
                                         // The overlay is hidden on both outcomes; on failure the
                                         // scene load is cancelled first.
                                         Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
                                     });
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_description");
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        return new FooterParam(CommonScene.FooterType.Empty, false);
    }

    public override void OnGlobalNaviBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }
}
