/*
 * Shows one practice area in the practice list. SetUp reads the AreaStatusDataEntity from the list
 * parameter, looks up the area's data in the practice service state and fills name, ability icons
 * and labels, event icon and fierce-fighting cheer timer, thumbnail, raid level, lock mask, new
 * icon and, for special areas, a countdown. Init starts UpdateRemainingTime once a second; it
 * cancels itself when the area is not special, and Format cancels it too. Pair training players
 * are turned into avatar data on first request and cached until the next SetUp.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using SmoothMoves;
using UnityEngine;

public class PracticeListAreaItem : PracticeListEventAreaItem
{
    [SerializeField]
	private UISprite _areaImage;

	[SerializeField]
	private UILabel _areaName;

	[SerializeField]
	private GameObject _abilityRoot;

	[SerializeField]
	private UILabel _abilityTypeLine1;

	[SerializeField]
	private UILabel _abilityTypeLine2;

	[SerializeField]
	private UILabel _abilityTypeBalance;

	[SerializeField]
	private SpriteResizer[] _abilityIcons;

	[SerializeField]
	private UITable _abilitiesTable;

	[SerializeField]
	private GameObject _pairPlayersRoot;

	[SerializeField]
	private AvatarFaceIcon[] _pairPlayers;

	[SerializeField]
	private GameObject _specialRoot;

	[SerializeField]
	private UILabel _remainingTime;

	[SerializeField]
	private GameObject _newIcon;

	[SerializeField]
	private UISprite _eventIcon;

	[SerializeField]
	private GameObject _raidLevelRoot;

	[SerializeField]
	private NumberImage _raidLevel;

	[SerializeField]
	private GameObject _lockMask;

	[SerializeField]
	protected RemainingTimeViewer _fierceFightingCheer;

	private bool _isSpecialArea;

	private AreaLargeData _areaData;

	private AreaStatusDataEntity _areaStatus;

	private List<PlayerAvatarAnimationData> _pairPlayerAvatarDatas;

	private DateTime _eventEndDate;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // Clearing the cache makes GetPairTrainingPlayers rebuild for this area, since
        // SetupFaceSlot below reads it.
        this._pairPlayerAvatarDatas = null;
        this._areaStatus = (AreaStatusDataEntity)listItemParam.val;
        this._areaData = PracticeServiceGenerated.New().GetState().GetAreaData(this._areaStatus.areaId);
        this._areaName.text = this._areaData.name;
        this._isSpecialArea = (this._areaData.type == AreaLargeData.AreaType.Special);
        // Reset so the countdown falls back to the area's own end time unless an event end is set
        // below.
        this._eventEndDate = DateTimeUtil.Null;
        this._abilityRoot.SetActive(true);

        // Icons past the ability count are hidden; with two abilities and three icons, icons 0 and
        // 1 show and icon 2 is hidden.
        for (int i = 0; i < this._abilityIcons.Length; i++)
        {
            if (i < this._areaData.abilityTypes.Count)
            {
                this._abilityIcons[i].gameObject.SetActive(true);
                this._abilityIcons[i].spriteName = SpriteNameUtil.GetAbilityIcon(this._areaData.abilityTypes[i]);
            }
            else
            {
                this._abilityIcons[i].gameObject.SetActive(false);
            }
        }

        // Repositioning after the active flags change lays the table out over the visible icons
        // only.
        this._abilitiesTable.Reposition();
        this.SetupFaceSlot();
        int count = this._areaData.abilityTypes.Count;
        // One or two abilities get the two text lines; zero, or three and more, get the balance
        // label instead.
        bool showAbilityLines = count == 1 || count == 2;
        this._abilityTypeLine1.gameObject.SetActive(showAbilityLines);
        this._abilityTypeLine2.gameObject.SetActive(showAbilityLines);
        this._abilityTypeBalance.gameObject.SetActive(!showAbilityLines);
        if (count == 1)
        {
            this._abilityTypeLine1.text = this._areaData.abilityTypes[0].Label();
            this._abilityTypeLine2.text = Localization.instance.Get("practice_list_ability_importance");
        }
        else if (count == 2)
        {
            this._abilityTypeLine1.text = this._areaData.abilityTypes[0].Label() + "/";
            this._abilityTypeLine2.text = this._areaData.abilityTypes[1].Label();
        }

        bool isEvent = this._areaData.isEvent;
        this._eventIcon.gameObject.SetActive(isEvent);
        if (isEvent)
        {
            if (this._areaData.eventData != null)
            {
                // The event ends at the earlier of the event's end and the area's end.
                this._eventEndDate = ((this._areaData.eventData.endAt < this._areaStatus.endAt) ? this._areaData.eventData.endAt : this._areaStatus.endAt);
            }
            // An event area is expected to carry an eventId, since Value on an empty nullable
            // throws.
            this.SetEventId(this._areaData.eventId.Value);
            if (this._fierceFightingCheer != null)
            {
                TeamEventCheerDetailData teamEventCheer = MyUserData.Instance.GetTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventFierceFighting);
                if (teamEventCheer != null && teamEventCheer.eventId == this._eventId)
                {
                    this._fierceFightingCheer.gameObject.SetActive(true);
                    this._fierceFightingCheer.Setup(new DateTime?(teamEventCheer.expiredAt));
                    // The handler removes itself on expiry and redraws the thumbnail without the
                    // cheer variant.
                    this._fierceFightingCheer.onExpire += new RemainingTimeViewer.OnExpire(this.OnExpireFierceFightingCheer);
                }
                else
                {
                    this._fierceFightingCheer.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            base.NotEvent();
        }

        this.RefreshAssetBundleImages();
        this.SetupRaidLevel();
        bool canPractice = this._areaStatus.CanPractice();
        this._lockMask.SetActive(!canPractice);
        // The new icon shows only for areas that can be practised, are not events and have a new
        // stage.
        bool active = this._areaStatus.HasNewStage() && !isEvent && canPractice;
        this._newIcon.SetActive(active);
        this._specialRoot.SetActive(this._isSpecialArea);
        if (this._isSpecialArea)
        {
            this.UpdateRemainingTime();
            LabelWidthResizer nameResizer = this._areaName.GetComponent<LabelWidthResizer>();
            nameResizer.maxWidth = 300;
        }

        // SetupCycling runs last because it may hide the ability root that was turned on earlier
        // in SetUp.
        this.SetupCycling();
    }

    private void OnExpireFierceFightingCheer()
    {
        this._fierceFightingCheer.onExpire -= new RemainingTimeViewer.OnExpire(OnExpireFierceFightingCheer);
        this.RefreshAssetBundleImages();
    }

    public override void RefreshAssetBundleImages()
    {
        AssetInfo assetInfo = AssetInfo.FromPracticeStageForThumb(this._areaData.stageId);
        string text = SpriteNameUtil.GetPracticeStageIconName(this._areaData.stageId);
        // A matching fierce-fighting cheer for this event switches to the sprite name with a
        // _cheer suffix; if the atlas has no such sprite, a default fierce stage icon is used.
        bool isCheerActive = false;
        if (this._eventId > 0)
        {
            TeamEventCheerDetailData teamEventCheer = MyUserData.Instance.GetTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventFierceFighting);
            if (teamEventCheer != null && teamEventCheer.eventId == this._eventId)
            {
                isCheerActive = true;
                text += "_cheer";
            }
        }

        this._areaImage.Show(assetInfo.AssetBundleName, assetInfo.AssetName, text);
        if (this._areaImage.atlas.GetSprite(text) == null && isCheerActive)
        {
            this._areaImage.spriteName = SpriteNameUtil.GetPracticeStzageDefaultFierceStageIconName();
            this._areaImage.enabled = true;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab carried: the area name's width resizer
        _areaName.gameObject.AddComponent<LabelWidthResizer>();
    }

    public override void Init()
    {
        base.Init();
        // The first call comes after 0.1 seconds and then every second.
        base.InvokeRepeating("UpdateRemainingTime", 0.1f, 1f);
    }

	private void UpdateRemainingTime()
	{
		if (this._isSpecialArea && this._areaStatus != null)
		{
			// A set event end date wins over the area's end time.
			DateTime endAt = (!DateTimeUtil.IsNullDate(this._eventEndDate)) ? this._eventEndDate : this._areaStatus.endAt;
			this._remainingTime.text = DateTimeUtil.RemainingTime(endAt);
		}
		else
		{
			// Non-special areas stop the repeating call at its first run.
			base.CancelInvoke("UpdateRemainingTime");
		}
	}

	public List<PlayerAvatarAnimationData> GetPairTrainingPlayers()
	{
		if (this._pairPlayerAvatarDatas == null)
		{
			this._pairPlayerAvatarDatas = new List<PlayerAvatarAnimationData>();
			// Areas that cannot be practised yield an empty list, which hides the face slots.
			if (this._areaStatus.CanPractice())
			{
				foreach (PairTrainingPlayerData current in this._areaStatus.pairTrainingPlayers)
				{
					PlayerAvatarAnimationData item = PlayerAvatarAnimationData.Create<PairTrainingPlayerData>(current, PlayerAvatarAnimationData.CostumeType.Normal);
					this._pairPlayerAvatarDatas.Add(item);
				}
			}
		}
		return this._pairPlayerAvatarDatas;
	}

	public virtual void ShowFace(UIAtlas faceAtlas)
	{
		this.SetupFaceSlot();
		List<PlayerAvatarAnimationData> pairTrainingPlayers = this.GetPairTrainingPlayers();
		// Each player is placed in the face icon of the same index, so _pairPlayers needs at least
		// as many entries as there are players.
		for (int i = 0; i < pairTrainingPlayers.Count; i++)
		{
			AvatarFaceIcon avatarFaceIcon = this._pairPlayers[i];
			avatarFaceIcon.SetUp(faceAtlas, pairTrainingPlayers[i], BaseAvatarAnimation.Face.Normal);
		}
	}

	public void SetupFaceSlot()
	{
		List<PlayerAvatarAnimationData> players = this.GetPairTrainingPlayers();
		if (players.Count == 0)
		{
			this._pairPlayersRoot.SetActive(false);
			return;
		}
		this._pairPlayersRoot.SetActive(true);
		for (int i = 0; i < this._pairPlayers.Length; i++)
		{
			AvatarFaceIcon avatarFaceIcon = this._pairPlayers[i];
			if (i < players.Count)
			{
				avatarFaceIcon.gameObject.SetActive(true);
			}
			else
			{
				avatarFaceIcon.gameObject.SetActive(false);
			}
		}
	}

	private void SetupRaidLevel()
	{
		RaidLargeData raidLargeData = null;
		if (this._areaStatus.raidId.HasValue)
		{
			raidLargeData = MasterDataManager.GetRaid(this._areaStatus.raidId.Value);
		}
		// The raid level is hidden both when no raid id is set and when the master data lookup
		// returns null.
		if (raidLargeData == null)
		{
			this._raidLevelRoot.SetActive(false);
		}
		else
		{
			this._raidLevelRoot.SetActive(true);
			this._raidLevel.SetNumber((long)raidLargeData.level);
		}
	}

	private void SetupCycling()
	{
		if (this._areaData.isEvent)
		{
			EventLargeData eventData = this._areaData.eventData;
			if (eventData != null && eventData.type == EventType.Cycling)
			{
				this._abilityRoot.SetActive(false);
			}
		}
	}

	public override void Format()
	{
		base.Format();
		base.CancelInvoke("UpdateRemainingTime");
	}
}
