/*
 * Lists serial campaigns and leads to the code input scene. InitAsync fetches the campaign list
 * and completes base initialization on success or error, so the scene loads even when the fetch
 * fails. Only open campaigns of platform type 3 or 2 become list rows. Tapping a row opens that
 * campaign's asset bundle view scene unless its use counts are missing or used up, and the input
 * button's tap reaches OnClickCommonSeriaCampaignInputButton by message name.
 */
using Obtero;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class CommonSerialCampaignScene : SceneRoot
{
    [SerializeField]
    private ListContainer _commonSerialCampaignList;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file wired these: the list's item prefab and the code input button's tap.
        _commonSerialCampaignList.SetListItemPrefab(Resources.Load<CommonSerialCampaignListItem>("CommonSerialCampaignListItem"));
        GameObject inputButton = new GameObject("_inputButton"); inputButton.transform.parent = transform;
        // The method is found by this name string, spelling included, so the string and the method
        // name must change together.
        UIButtonMessage m = inputButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickCommonSeriaCampaignInputButton";
        base.Awake();
    }

    public override void InitAsync(System.Action onComplete)
    {

        Obtero.Service.CommonSerialCampaignServiceGenerated.New().ListInfo(commonSerialCampaigns =>
        {
            SetCommonSerialCampaignList(commonSerialCampaigns);
            base.InitAsync(onComplete);
        },
        metadata =>
        {
            // Base initialization completes before the error is reported, so the scene still
            // finishes loading, without rows.
            base.InitAsync(onComplete);
            Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    public override void StartScene()
    {
        base.StartScene();

        _commonSerialCampaignList.StartSlide(10);
    }

    private void SetCommonSerialCampaignList(List<CommonSerialCampaignData> commonSerialCampaigns)
    {
        _commonSerialCampaignList.Clear();
        var participantParam = new List<ListItemParam>();
        foreach (var serialCampaign in commonSerialCampaigns)
        {
            // Type 3 and type 2 get the same row; campaigns of any other type, or that are not
            // open, are left out.
            if (serialCampaign.platformType == 3
                && serialCampaign.IsOpen())
            {
                participantParam.Add(new CommonSerialCampaignListItem.SerialParam(OnSelect, serialCampaign));
            }
            else
            {
                if (serialCampaign.platformType == 2
                    && serialCampaign.IsOpen())
                {
                    participantParam.Add(new CommonSerialCampaignListItem.SerialParam(OnSelect, serialCampaign));
                }
            }
        }

        _commonSerialCampaignList.Set<CommonSerialCampaignListItem>(participantParam);

        _commonSerialCampaignList.Reposition(false, true);
    }

    public void OnClickCommonSeriaCampaignInputButton()
    {
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<CommonSerialCampaignCodeScene>(isAddHistory: true);
    }

    private void OnSelect(object serialCampaign)
    {
        if (serialCampaign == null) return;
        var serialData = serialCampaign as CommonSerialCampaignData;

        // A tap does nothing when the value is not campaign data, when either count is null, or
        // when uses have reached the maximum, e.g. 2 of 2.
        if (serialData == null
            || serialData.useSerialCount == null
            || serialData.maxUsableCount == null)
        {
            return;
        }
        if (serialData.useSerialCount >= serialData.maxUsableCount)
        {
            return;
        }

        var id = serialData.id;
        // The campaign id becomes the scene parameter, and the change is added to history so back
        // returns here.
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<CommonSerialCampaignAssetBundleViewScene>(id, isAddHistory: true);
    }

    public override void Format()
    {
        _commonSerialCampaignList.Clear();
        base.Format();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_serial_campaign");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override void OnGlobalNaviBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }
}
