/*
 * Panel that shows how a player's total ability carries over between leagues. It gives the
 * player's avatar, rank, position and name. It shows their current league title and ability next
 * to the target league's title and the ability they would have there. A message lists the leagues
 * crossed on the way. The avatar comes from an object pool in SetUp and must be handed back with
 * Release.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;

public class LeagueChangeLeagueSyncInfo : BaseScript
{
    [UnityEngine.SerializeField]
    UIWidget _avatarContainer;

    [UnityEngine.SerializeField]
    NumberImage _playerRank;

    [UnityEngine.SerializeField]
    UISprite _playerPositionIcon;

    [UnityEngine.SerializeField]
    UILabel _playerName;

    [UnityEngine.SerializeField]
    UISprite _fromLeagueTitle;

    [UnityEngine.SerializeField]
    UISprite _toLeagueTitle;

    [UnityEngine.SerializeField]
    NumberImage _fromTotalAbility;

    [UnityEngine.SerializeField]
    NumberImage _toTotalAbility;

    [UnityEngine.SerializeField]
    UILabel _message;

    protected PlayerAvatarAnimation _playerAvatarInstance;

    /// <summary>
    /// The constraint asks the player type to supply both the normal player fields and the league
    /// sync, ability and equipment data used below.
    /// </summary>
    public void SetUp<T>(T playerData, LeagueMinimumData toLeague) where T : PlayerNormalData, LeagueSyncPlayerEntity, AbilityEntity, EquippedPlayerEntity
    {
        SetupAvatar(PlayerAvatarAnimationData.Create(playerData, PlayerAvatarAnimationData.CostumeType.Normal));
        this._playerRank.SetNumber(playerData.rank);
        this._playerPositionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, playerData.fieldingPositionType);
        this._playerName.text = playerData.name;

        // The "from" side is the league the player is synced to now, with their league-sync total
        // ability.
        var fromLeague = playerData.GetSyncedLeagueData();
        this._fromLeagueTitle.spriteName = GetLeagueTitleSpriteName(fromLeague);
        this._fromLeagueTitle.MakePixelPerfect();
        this._fromTotalAbility.SetNumber(playerData.GetLeagueSyncTotalAbility());

        this._toLeagueTitle.spriteName = GetLeagueTitleSpriteName(toLeague);
        this._toLeagueTitle.MakePixelPerfect();
        // This shows the lower of the target league's cap for this player and the player's own
        // total. A cap of 500 with a total of 620 shows 500, while a total of 400 shows 400.
        this._toTotalAbility.SetNumber(UnityEngine.Mathf.Min(toLeague.GetPlayerMaxTotalAbility(playerData), playerData.GetTotalAbility()));

        var leagueNames = LeagueSyncLogic.Instance.GetBetweenSyncLeagueNameList(playerData, toLeague);
        // League names are joined with the ideographic comma used in the localized text.
        this._message.text = string.Format(Localization.instance.Get("league_change_league_select_league_sync_message"), toLeague.name, string.Join("、", leagueNames));
    }


    private string GetLeagueTitleSpriteName(LeagueMinimumData league)
    {
        // The sprite name is built from the league id, so league 3 gives "txt_totalpwr_3".
        return string.Format("txt_totalpwr_{0}", league.id);
    }

    void SetupAvatar(PlayerAvatarAnimationData animationData)
    {
        // The pooled avatar is kept across calls, so a second SetUp reuses it instead of borrowing
        // another.
        if (this._playerAvatarInstance == null)
        {
            this._playerAvatarInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }

        this._playerAvatarInstance.gameObject.SetActive(true);
        this._playerAvatarInstance.transform.parent = this._avatarContainer.transform;
        this._playerAvatarInstance.transform.localScale = UnityEngine.Vector3.one;
        this._playerAvatarInstance.transform.localPosition = UnityEngine.Vector3.zero;
        // This ties the avatar's render order to the container widget, so it draws with the panel.
        this._playerAvatarInstance.renderQueueAdjuster.targetWidget = this._avatarContainer;
        this._playerAvatarInstance.renderQueueAdjuster.ignoreFormat = true;
        this._playerAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;

        this._playerAvatarInstance.SetUp(animationData, () =>
        {
            // The avatar may already be released and cleared before its setup finishes, so the
            // callback checks again first.
            if (this._playerAvatarInstance != null)
            {
                this._playerAvatarInstance.StandThenPause();
            }
        });
    }

    public void Release()
    {
        if (this._playerAvatarInstance == null)
        {
            return;
        }
        // The avatar goes back to the pool only while it is still parented under this panel. The
        // reference is cleared either way.
        if (this._playerAvatarInstance.transform.parent == this._avatarContainer.transform)
        {
            this._playerAvatarInstance.Release();
            Singleton<PoolingManager>.Instance.ReleasePoolingObject(this._playerAvatarInstance);
        }
        this._playerAvatarInstance = null;
    }

}
