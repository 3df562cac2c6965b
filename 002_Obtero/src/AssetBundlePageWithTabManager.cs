/*
 * Extends the pager with an optional tab strip and prev/next arrow buttons. When tabController is
 * assigned before Init, the tabs are bound, and the starting page is restored from event state
 * under a key made of the event id and this object's name. The current page is written back under
 * that key before each scene change. Every GoToPage refreshes the arrows and selects the matching
 * tab.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class AssetBundlePageWithTabManager : AssetBundlePageManager
{
    /// <summary>
    /// Not serialized, so code must assign it before Init, or no tab behaviour is set up.
    /// </summary>
    [System.NonSerialized]
    public AssetBundleTabController tabController;
    public GameObject arrowButtonPrev;
    public GameObject arrowButtonNext;

    bool useTab { get { return tabController != null; } }
    /// <summary>
    /// Arrows are used only when both are assigned and there is more than one page.
    /// </summary>
    protected bool usePageButton { get { return arrowButtonPrev != null && arrowButtonNext != null && TotalPage > 1; } }

    public override void Init()
    {
        base.Init();

        if (useTab)
        {
            tabController.InitWithManager(this);
            ComponentSetupper.onPreChangeScene += SaveCurrentIndex;
            var eventState = EventServiceGenerated.New().GetState();
            var startTabValue = eventState.GetStartTab(GetThisManagerKey());
            // ChangeTab does nothing when the stored tab equals the current page, which Init has
            // just set to 0.
            ChangeTab(startTabValue, true);
        }

        InitPageButton();
        UpdatePageButton();
    }

    public override void Format()
    {
        ComponentSetupper.onPreChangeScene -= SaveCurrentIndex;
        base.Format();
    }

    protected override void GoToPage(int page, bool isInstantly = false)
    {
        // The base runs first, so _curPage already holds the clamped page when arrows and tab are
        // updated.
        base.GoToPage(page, isInstantly);
        UpdatePageButton();

        if (useTab)
        {
            tabController.SetTab(_curPage);
        }
    }

    public void ChangeTab(int tabIndex, bool isInstantly = false)
    {
        // Clicking the tab already shown does nothing. Otherwise the timer restarts with a full
        // delay after the jump.
        if (tabIndex != _curPage && useTab)
        {
            GoToPage(tabIndex, isInstantly);
            StartAutoMove();
        }
    }

    void InitPageButton()
    {
        if (usePageButton)
        {
            CheckPageButton(arrowButtonPrev, SIDE.LEFT);
            CheckPageButton(arrowButtonNext, SIDE.RIGHT);
        }
    }

    void CheckPageButton(GameObject button, SIDE side)
    {
        UIButtonMessage btnMessage = button.GetComponent<UIButtonMessage>();
        // A button gets a UIButtonMessage only if it has none and has a collider, which NGUI needs
        // for clicks. An existing message component is left as configured. The private PrevPage
        // and NextPage are reached by name through that message.
        if (btnMessage == null && button.GetComponent<Collider>() != null)
        {
            btnMessage = button.AddComponent<UIButtonMessage>();
            btnMessage.trigger = UIButtonMessage.Trigger.OnClick;
            btnMessage.target = this.gameObject;
            switch (side)
            {
                case SIDE.LEFT:
                    btnMessage.functionName = "PrevPage";
                    break;
                case SIDE.RIGHT:
                    btnMessage.functionName = "NextPage";
                    break;
                default:
                    btnMessage.functionName = string.Empty;
                    break;
            }

        }
    }

    protected virtual void UpdatePageButton()
    {
        if (usePageButton)
        {
            // Prev is hidden on the first page and next on the last.
            arrowButtonPrev.SetActive(_curPage > 0);
            arrowButtonNext.SetActive(_curPage < TotalPage - 1);
        }
    }

    private void SaveCurrentIndex()
    {
        var eventState = EventServiceGenerated.New().GetState();
        eventState.SetStartTab(GetThisManagerKey(), _curPage);
    }

    private string GetThisManagerKey()
    {
        var eventState = EventServiceGenerated.New().GetState();
        // Key example: event id 12 and object named Banner give 12_Banner.
        return string.Format("{0}_{1}", eventState.GetEventDataForSourceReplacer().id, this.name);
    }
}
