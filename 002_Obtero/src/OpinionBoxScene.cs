/*
 * Entry page of the opinion box: a checkbox enables the demand button, which opens support with
 * the user's uid, and a help tap opens the support section of the help pages. Awake unchecks the
 * box, Init matches the button to it before hooking the checkbox, and Format unhooks it.
 */
using Beltelio;
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Service;
using GalleTec;

public class OpinionBoxScene : SceneRoot
{
    [SerializeField]
    private UIToggle _demandCheck;

    [SerializeField]
    private Button _demandButton;

    public override string GetHeader()
    {
        return Localization.instance.Get("header_opinion_box");
    }

    public override HeaderType GetHeaderType()
    {
        return HeaderType.TitleWithBackground;
    }

    protected override NaviType GetNaviType()
    {
        return NaviType.NaviWithBack;
    }

    public override NaviTab GetNaviTab()
    {
        return NaviTab.Town;
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // as the scene file wired
        _demandButton.onClicked = OnTapDemandButton;
        base.Awake();
        WireTaps("OnTapHelpButton"); // as the scene file wired
        // Starts unchecked, so the button begins disabled when Init syncs it.
        _demandCheck.value = false;
    }

    public override void Init()
    {
        base.Init();
        // Synced once before hooking, so the button's first state matches the checkbox.
        OnChangeCheck();
        EventDelegate.Add(_demandCheck.onChange, OnChangeCheck);
    }

    public override void Format()
    {
        EventDelegate.Remove(_demandCheck.onChange, OnChangeCheck);
        base.Format();
    }

    public void OnChangeCheck()
    {
        _demandButton.IsEnabled = _demandCheck.value;
    }


    private void OnTapHelpButton()
    {
        SceneManager.Instance.ChangeScene<HelpDetailScene>
        (
            Obtero.Models.Data.HelpSectionLargeData.AnchorName.Support,
            isAddHistory: true
        );
    }

    private void OnTapDemandButton()
    {
        // The user's uid is passed as text, with a fixed first argument.
        var uid = GalleTec.API.GetUserInfo().uid.ToString();
        GalleTec.API.Support("0", uid);
    }
}
