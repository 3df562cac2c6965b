/*
 * Builds the screen where a gacha group's lottery machines are chosen. InitWithParam must run
 * first, since InitAsync reads the group info it stores. InitAsync starts three asset loads and
 * gets the group's gacha list, from the tutorial state or from GachaProcess. _loadCount is shared
 * by the load callbacks and CoWaitLoad, which waits for it to reach zero before Setup builds one
 * machine per gacha, up to the number of layouts. A machine tap opens the draw scene directly in
 * the tutorial, or hands off to GachaProcess, whose success callback opens it.
 */
using Beltelio;
using Beltelio.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaSelectScene : SceneRoot
{
    /// <summary>
    /// Set from the scene parameter in InitWithParam and read by InitAsync, Setup, the end-time
    /// label and the tap handlers.
    /// </summary>
    GachaGroupInfo _gachaGroupInfo;

    /// <summary>
    /// Filled in InitAsync; Setup builds machine i from entry i, and the count detail dialog
    /// receives the whole list.
    /// </summary>
    List<GachaInfo> _gachaInfoList;

    /// <summary>
    /// Machines in the same order as _gachaInfoList, so an index found in that list also selects
    /// the matching machine here.
    /// </summary>
    List<GachaLotteryMachine> _machineList;

    /// <summary>
    /// Set by a load callback, which stores the result even when it is null, and passed to every
    /// machine in Setup.
    /// </summary>
    UIAtlas _wheelAtlas;

    UIAtlas _wheelBalloonAtlas;

    /// <summary>
    /// Number of loads still pending: incremented before each BeginLoad and decremented in its
    /// callback, so CoWaitLoad can wait for zero.
    /// </summary>
    int _loadCount;

    [SerializeField]
    private GameObject _endAtRoot;

    [SerializeField]
    private UILabel _endAtLabel;

    [SerializeField]
    private GameObject _drawRemainRoot;

    [SerializeField]
    private NumberImage _drawRemainNumber;

    [SerializeField]
    private LoadTextureActiveSwitcher _bannerActiveSwitcher;

    [SerializeField]
    private UILabel _bannerErrorTitle;

    [SerializeField]
    private GameObject _purchaseGoldButtonRoot;

    [SerializeField]
    private GachaAmountIcon _amountIcon;

    [SerializeField]
    private NumberImage _amountNumber;

    [SerializeField]
    private GachaDrawPositionButton _selectedPositionButton;

    /// <summary>
    /// Entry k-1 is the layout for k machines, so Setup picks its layout by the number of machines
    /// it builds.
    /// </summary>
    [SerializeField]
    public MachineSettingData[] _machineSettingList;

    [SerializeField]
    private GameObject _drawCountDetailButton;

    [SerializeField]
    private MobCrowd _crowd;

    [SerializeField]
    private GachaWeatherTypeDisplay _gachaWeatherDisplay;

    /// <summary>
    /// MinValue means no label refresh is scheduled; GetEndAtString writes the next refresh time
    /// here through its out parameter.
    /// </summary>
    DateTime _nextUpdateAt = DateTime.MinValue;

    [Serializable]
    public class MachineSettingData
    {
        public GachaLotteryMachine prefab;

        public Transform[] positions;
    }

    /// <summary>
    /// Sets up layouts and tap handlers before base.Awake runs, so relativeScenes is already
    /// assigned when the base reads it.
    /// </summary>
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file held a layout for one and for two machines (the machine prefab, where each stands) and wired the buy-gold, detail and count detail buttons.
        if (_machineSettingList.Length == 0)
        {
            // Fallback layouts use two empty transforms under this scene, so both machines sit at
            // the same local origin.
            Transform[] positions = { new GameObject("_machine0").transform, new GameObject("_machine1").transform };
            positions[0].parent = positions[1].parent = transform;
            GachaLotteryMachine prefab = Resources.Load<GachaLotteryMachine>("GachaLotteryMachine");
            // Entry 0 gets only the first position and entry 1 gets both, which keeps index equal
            // to machine count minus one.
            _machineSettingList = new MachineSettingData[] { new MachineSettingData { prefab = prefab, positions = new Transform[] { positions[0] } }, new MachineSettingData { prefab = prefab, positions = positions } };
        }
        // UIButtonMessage calls the named method on the target by name, so renaming
        // OnTapPurchaseGold or OnTapDetail silently breaks these buttons.
        UIButtonMessage m = _purchaseGoldButtonRoot.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapPurchaseGold";
        m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_detailButton"; m.target = gameObject; m.functionName = "OnTapDetail";
        WireTaps(new GameObject[] { _drawCountDetailButton }, new string[] { "OnTapCountDetail" });
        base.Awake();
    }

    /// <summary>
    /// Run by CoWaitLoad once every pending load has finished.
    /// </summary>
    public delegate void OnWaitLoadComplete();

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.OnlyBack;
    }

    public override bool triggerGC
    {
        get
        {
            return true;
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // Any parameter that is not a GachaGroupInfo makes this cast throw InvalidCastException.
        this._gachaGroupInfo = (GachaGroupInfo)sceneParam;
    }

    /// <summary>
    /// Loads start before the list is requested so both run at once; on every path base.InitAsync
    /// gets onComplete, so the scene finishes starting even when fetching fails.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        Obtero.Models.Data.GachaGroupData bannerGroup = this._gachaGroupInfo.gachaGroup;

        if (_gachaWeatherDisplay != null)
        {
            _gachaWeatherDisplay.gameObject.SetActive(false);
        }

        this.LoadAssetBundle(bannerGroup);

        // チュートリアルで _gachaInfoList を作っているので、下記シーケンスを分岐させる
        if (Obtero.Models.Data.MyUserData.Instance.IsInGachaTutorial())
        {
            // チュートリアル時
            var gachaTutorialState = Obtero.Service.TutorialServiceGenerated.New().GetGachaTutorialState();
            // The draw is already done: a two-line talk opens, and its tap completes the gacha
            // tutorial and leaves for the my page scene.
            if (gachaTutorialState.isDrawAfter)
            {
                var charMaker = new Obtero.Models.Data.CharacterStoryMaker(characterId: 117, characterType: Obtero.Const.CharacterType.Npc, characterStanding: Obtero.Const.CharacterStanding.Left);
                charMaker.AddSerif(serif: Localization.instance.Get("tut_serif_gacha_draw_after_1"), expression: Obtero.Const.CharacterExpression.Anger);
                charMaker.AddSerif(serif: Localization.instance.Get("tut_serif_gacha_draw_after_2"), expression: Obtero.Const.CharacterExpression.Joy);
                var storyData = charMaker.GetStoryData();

                var onTap = new TalkBase.TalkCompleteDelegate(
                    delegate
                    {
                        Obtero.Service.TutorialServiceGenerated.New().CompleteTutorialGacha();
                        SceneManager.Instance.ChangeScene<MyPageScene>();
                    });

                var param = new Button.ButtonParamsForLabelText(
                    labelText: Localization.instance.Get("tut_button_gacha_draw_after")
                );

                TalkLargeScene.Open(storyData, onTap, closeType: TalkSceneBase.CloseType.Auto, buttonParams: param);
            }

            // The tutorial supplies its own ticket gacha list instead of asking the server.
            this._gachaInfoList = gachaTutorialState.ticketGachaInfoList;

            this.StartCoroutine(
                this.CoWaitLoad(
                    new OnWaitLoadComplete(
                        delegate
                        {
                            this.Setup();
                            base.InitAsync(onComplete);
                        }
                    )
                )
            );
        }
        else
        {
            // 通常時
            GachaProcess.Instanse.GetGachaInfoList(bannerGroup.id,
                                                   (List<GachaInfo> gachaInfoList) =>
            {
                this._gachaInfoList = gachaInfoList;
                this.StartCoroutine(
                    this.CoWaitLoad(
                        new OnWaitLoadComplete(
                            delegate
                            {
                                this.Setup();
                                base.InitAsync(onComplete);
                            }
                        )
                    )
                );
            },
                                                   (Obtero.Models.Data.Metadata metadata) =>
            {
                // On failure Setup never runs, so no machines are built and _machineList stays
                // null.
                base.InitAsync(onComplete);
                SystemMessageManager.Instance.HandleError(metadata);
            });
        }
    }

    /// <summary>
    /// Starts the banner texture and the two wheel atlas loads. Example: after all three start,
    /// _loadCount is 3, and each callback takes it down by one until CoWaitLoad sees 0.
    /// </summary>
    private void LoadAssetBundle(Obtero.Models.Data.GachaGroupData gachaGroup)
    {
        this._loadCount = 0;
        // Each increment comes before its BeginLoad, so the count cannot reach zero while a
        // started load is still pending.
        this._loadCount++;
        this.BeginLoad<Texture2D>(gachaGroup.bannerImageName, gachaGroup.bannerImageName).ContinueWith(delegate(Operation<Texture2D> op)
                                                                                                      {
            // A missing banner falls back to showing the group name as an error title; both
            // branches add the tap effect.
            if (op.Result == null)
            {
                this._bannerErrorTitle.text = gachaGroup.name;
                this._bannerActiveSwitcher.SwitchError();
                this._bannerActiveSwitcher.gameObject.AddComponent<TapEffect>();
            }
            else
            {
                this._bannerActiveSwitcher.SwitchSuccess();
                this._bannerActiveSwitcher.mainTexture = op.Result;
                this._bannerActiveSwitcher.gameObject.AddComponent<TapEffect>();
            }
            this._loadCount--;
        });

        this._loadCount++;
        var wheelAtlasAssetInfo = Obtero.Assets.AssetInfo.GetGachaWheelAtlas();
        this.BeginLoad<UIAtlas>(wheelAtlasAssetInfo.AssetBundleName, wheelAtlasAssetInfo.AssetName)
                              .ContinueWith(
                                  (Operation<UIAtlas> op) =>
        {
            this._wheelAtlas = op.Result;
            this._loadCount--;
        });

        this._loadCount++;
        var wheelBalloonAtlasAssetInfo = Obtero.Assets.AssetInfo.GetWheelBalloonAtlas();
        this.BeginLoad<UIAtlas>(wheelBalloonAtlasAssetInfo.AssetBundleName, wheelBalloonAtlasAssetInfo.AssetName)
                              .ContinueWith(
                                  (Operation<UIAtlas> op) =>
        {
            this._wheelBalloonAtlas = op.Result;
            this._loadCount--;
        });
    }

    /// <summary>
    /// Checks the count once per frame at end of frame; if it is already zero, onComplete runs in
    /// the first step of the coroutine, without waiting a frame.
    /// </summary>
    private IEnumerator CoWaitLoad(OnWaitLoadComplete onComplete)
    {
        while (0 < this._loadCount)
        {
            yield return new WaitForEndOfFrame();
        }
        onComplete();
    }

    /// <summary>
    /// Fills the group's header info, then builds the machines from the loaded atlases and the
    /// gacha list.
    /// </summary>
    private void Setup()
    {
        var gachaGroup = this._gachaGroupInfo.gachaGroup;

        UpdateGachaWeatherAttributDisplay();

        // The end-time label is still filled and scheduled below even when its root is hidden.
        this._endAtRoot.SetActive(gachaGroup.endAtDisplayType != Obtero.Models.Data.GachaGroupData.EndAtDisplayType.None);
        this.UpdateRemainTime();

        if (gachaGroup.HasDrawLimit())
        {
            this._drawRemainNumber.SetNumber(this._gachaGroupInfo.GetRemainDrawCount());
            this._drawRemainRoot.SetActive(true);
        }
        else
        {
            this._drawRemainRoot.SetActive(false);
        }

        // The buy-gold button appears only for gold gachas.
        this._purchaseGoldButtonRoot.SetActive(gachaGroup.gachaType == Obtero.Models.Data.GachaGroupData.GachaType.Gold);
        this._amountIcon.Load(gachaGroup);

        // Starts from the group's draw point; UpdateGold later overwrites this number with the
        // user's gold.
        var haveDrawPoint = gachaGroup.GetHaveDrawPoint();
        this._amountNumber.SetNumber(haveDrawPoint);

        this._machineList = new List<GachaLotteryMachine>();

        bool shouldShowDrawCountDetailButton = false;
        if (0 < this._gachaInfoList.Count)
        {
            // Example: 3 gachas and 2 layouts give machineCount 2 and layout index 1, so the third
            // gacha gets no machine; 1 gacha uses layout 0.
            int machineCount = Mathf.Min(this._gachaInfoList.Count, this._machineSettingList.Length);
            var settingData = this._machineSettingList[machineCount - 1];
            Transform[] positions = settingData.positions;
            GachaLotteryMachine machinePrefab = settingData.prefab;
            for (int i = 0; i < machineCount; i++)
            {
                var gachaInfo = this._gachaInfoList[i];

                // Each machine is cloned under the i-th position of the chosen layout, so that
                // layout needs at least machineCount positions.
                GachaLotteryMachine lotteryMachine = ObjectUtil.CloneGameObject<GachaLotteryMachine>(machinePrefab, positions[i]);

                lotteryMachine.Setup(this._wheelAtlas, this._wheelBalloonAtlas, this._gachaGroupInfo, gachaInfo, new GachaLotteryMachine.TapDelegate(this.OnTapLotteryMachine));

                this._machineList.Add(lotteryMachine);

                // Once any built machine's gacha has a draw action the flag stays true, so the
                // button shows if at least one does.
                if (!shouldShowDrawCountDetailButton)
                {
                    shouldShowDrawCountDetailButton = gachaInfo.HasDrawAction();
                }
            }
        }
        this._drawCountDetailButton.SetActive(shouldShowDrawCountDetailButton);
    }

    /// <summary>
    /// In the gacha tutorial before the draw, the machine for the tutorial gacha is spotlit and the
    /// state is marked as drawn.
    /// </summary>
    public override void StartScene()
    {
        this._crowd.Play();
        this._selectedPositionButton.SetUp();
        base.StartScene();

        if (Obtero.Models.Data.MyUserData.Instance.IsInGachaTutorial())
        {
            TutorialManager.Instance.ChangeCameraLayer();

            var gachaTutorialState = Obtero.Service.TutorialServiceGenerated.New().GetGachaTutorialState();
            if (!gachaTutorialState.isDrawAfter)
            {
                // Machines were built in list order, so this index also picks the right entry in
                // _machineList.
                var index = this._gachaInfoList.FindIndex(gachaInfo => gachaInfo.gachaData.id == gachaTutorialState.drawGachaId);
                gachaTutorialState.isDrawAfter = true;
                TutorialManager.Instance.SpotlightThenChangeLayer(this._machineList[index].gameObject);
            }
        }
    }

    /// <summary>
    /// Drops the atlas references before the base scene resets.
    /// </summary>
    public override void Format()
    {
        this._wheelAtlas = null;
        this._wheelBalloonAtlas = null;
        base.Format();
    }

    /// <summary>
    /// Going back is left to GachaProcess, which receives the current group.
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        GachaProcess.Instanse.BackScene(this._gachaGroupInfo);
    }

    /// <summary>
    /// Refreshes only once the scheduled time has passed; UpdateRemainTime writes a new time, so
    /// each schedule triggers one refresh, and MinValue stops further refreshes.
    /// </summary>
    private void Update()
    {
        if (this._nextUpdateAt != DateTime.MinValue && this._nextUpdateAt <= DateTimeUtil.Now)
        {
            this.UpdateRemainTime();
        }
    }

    private void UpdateRemainTime()
    {
        if (this._gachaGroupInfo != null)
        {
            this._endAtLabel.text = this._gachaGroupInfo.GetEndAtString("ffe600", out this._nextUpdateAt);
        }
    }

    /// <summary>
    /// Hides the weather badge when the group or its weather attribute is missing, and shows the
    /// matching sprite otherwise.
    /// </summary>
    private void UpdateGachaWeatherAttributDisplay()
    {
        if (this._gachaWeatherDisplay == null)
        {
            return;
        }

        if (this._gachaGroupInfo == null || this._gachaGroupInfo.gachaGroup == null)
        {
            this._gachaWeatherDisplay.gameObject.SetActive(false);
            return;
        }

        Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute attribute = this._gachaGroupInfo.gachaGroup.GetGachaWeatherAttribute();
        if (attribute == Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute.None)
        {
            this._gachaWeatherDisplay.gameObject.SetActive(false);
            return;
        }

        this._gachaWeatherDisplay.gameObject.SetActive(true);
        this._gachaWeatherDisplay.SetSprite(attribute);
    }

    /// <summary>
    /// In the tutorial the tap skips GachaProcess and opens the draw scene with the tutorial's item
    /// and ball odds.
    /// </summary>
    private void OnTapLotteryMachine(GachaInfo gachaInfo)
    {
        // チュートリアル
        if (Obtero.Models.Data.MyUserData.Instance.IsInGachaTutorial())
        {
            TutorialManager.Instance.spotlight.Hide();
            TutorialManager.Instance.RevertLayer();

            var gachaTutorialState = Obtero.Service.TutorialServiceGenerated.New().GetGachaTutorialState();
            var userGameItemList = new List<Obtero.Models.Data.UserGameItemLargeData> { gachaTutorialState.userGameItem };
            var param = new GachaDrawScene.Param(this._gachaGroupInfo, gachaInfo, userGameItemList, null, gachaTutorialState.ballOdds);
            SceneManager.Instance.ChangeScene<GachaDrawScene>(param);

            return;
        }

        // GachaProcess receives OnSuccessDraw to open the draw scene, and UpdateGold to refresh
        // the shown gold.
        GachaProcess.Instanse.StartProcess(this._gachaGroupInfo, gachaInfo, this.OnSuccessDraw, null, this.UpdateGold);
    }

    private void UpdateGold()
    {
        this._amountNumber.SetNumber(Obtero.Models.Data.MyUserData.Instance.gold);
    }

    private void OnSuccessDraw(GachaDrawScene.Param param)
    {
        // Resources are cleaned before the change to the draw scene.
        SceneManager.Instance.CleanResources();
        SceneManager.Instance.ChangeScene<GachaDrawScene>(param);
    }

    private void OnTapPurchaseGold()
    {
        SceneManager.Instance.ChangeScene<ShopPurchaseGoldScene>(null);
    }

    private void OnTapDetail()
    {
        SceneManager.Instance.ChangeScene<GachaDetailScene>(this._gachaGroupInfo);
    }

    /// <summary>
    /// The list is null if InitAsync has not filled it, for example after a failed fetch, and then
    /// the tap does nothing.
    /// </summary>
    private void OnTapCountDetail()
    {
        if (this._gachaInfoList != null)
        {
            SceneManager.Instance.AddScene<GachaCountDetailDialogWindow>(null, this._gachaInfoList);
        }
    }
}
