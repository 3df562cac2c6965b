/*
 * A recyclable scroll-list row showing one team member's order wish: weather icon, face thumbnail,
 * stamina icon, name, wished batting number and wished position, on a background that marks the
 * user's own row. SetUp fills the row from one data object and keeps the user id, which a tap on
 * the row uses to open that user's profile dialog. The container interface members cache the
 * GameObject and report the row as recyclable. The cache is dropped before the row is destroyed or
 * cached.
 */
using Beltelio.Scene;
using Obtero;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class TeamMemberOrderWishListItem : BaseScript, IScrollViewListContainerItem
{
    [SerializeField] private UISprite _faceSprite;
    [SerializeField] private UISprite _staminaIconSprite;
    [SerializeField] private UILabel _playerName;
    [SerializeField] private UILabel _battingNumber;
    [SerializeField] private UILabel _position;
    [SerializeField] private UISprite _background;
    [SerializeField] private UISprite _weatherIcon;

    public int instantiatePrefabId { get; set; }
    /// <summary>
    /// Looked up once and kept until OnPreDestroyListItem clears it.
    /// </summary>
    public GameObject cachedGameObject { get { if (_go == null) _go = gameObject; return _go; } }
    public Bounds cacheBounds { get; set; }

    public bool canRecycle
    {
        get { return true; }
    }
    
    private long _userId;

    private GameObject _go;
    
    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the row's tap
        WireTaps(new GameObject[] { gameObject }, new string[] { "OnClickItem" });
    }

    public void SetUp(TeamMemberOrderWishData memberData)
    {
        var playerData = memberData.playerData;
        var teamMemberData = memberData.orderWishData;

        _userId = playerData.userId;

        //天気属性
        var weather = memberData.playerData.playerWeatherAttribute;
        Weather.SetWeatherIcon(_weatherIcon, weather, Weather.IconSize.Little);

        //	顔アイコン
        AssetInfo info = AssetInfo.GetListCharaThumbAssetInfo();
        // The thumbnail loads asynchronously, and only a successful load resizes the sprite to
        // pixel size; a failed load leaves the sprite as it was.
        _faceSprite.Show(info.AssetBundleName, info.AssetName, SpriteNameUtil.GetListCharaThumbName(playerData.avatarId))
            .OnCompleted(operation =>
        {
            if (operation.Success)
            {
                _faceSprite.MakePixelPerfect();
            }
        });

        //	スタミナ
        _staminaIconSprite.spriteName = SpriteNameUtil.GetStaminaIconSpriteName(25, playerData.stamina);
        _staminaIconSprite.MakePixelPerfect();

        //プレイヤー名
        _playerName.text = playerData.name;

        //背景色
        if (playerData.userId == MyUserData.Instance.id)
        {
            _background.color = ColorSelector.GetColorByName("bg_team_member_ranking_own");
        }
        else
        {
            _background.color = ColorSelector.GetColorByName("bg_team_member_ranking_others");
        }

        //打順
        var battingNumber = teamMemberData.battingNumber;
        // A number is shown at full alpha only when the wish is neither bench nor "no batting
        // number"; otherwise the row shows a faint "-" at alpha 0.2.
        if (!teamMemberData.IsWishBench() && !teamMemberData.IsNoWishBattingNumber())
        {
            _battingNumber.text = battingNumber.ToString();
            _battingNumber.alpha = 1f;
        }
        else
        {
            _battingNumber.text = "-";
            _battingNumber.alpha = 0.2f;
        }

        //守備位置
        {
            // A bench wish takes the bench mark, whatever position it holds.
            if (teamMemberData.IsWishBench())
            {
                _position.text = "控";
            }
            else
            {
                _position.text = GetPositionShortName(teamMemberData.position);
            }
        }
    }

    /// <summary>
    /// Any WishPosition not listed, including an out-of-range value, gives "-".
    /// </summary>
    public static string GetPositionShortName(WishPosition position)
    {
        switch (position)
        {
            case WishPosition.Starter: return "先";
            case WishPosition.Relief: return "中";
            case WishPosition.Closer: return "抑";
            case WishPosition.Catcher: return "捕";
            case WishPosition.First: return "一";
            case WishPosition.Second: return "二";
            case WishPosition.Third: return "三";
            case WishPosition.Short: return "遊";
            case WishPosition.Left: return "左";
            case WishPosition.Center: return "中";
            case WishPosition.Right: return "右";
        }
        return "-";
    }
    
    public void OnCheckWithinRange(bool withinRange)
    {
        
    }

    public void OnPreDestroyListItem(bool toCache)
    {
        _go = null;
    }

    private void OnClickItem()
    {
        // A tap that arrives after the row is destroyed does nothing.
        if (isDestroiedObject)
            return;
        // This setting takes the user id alone, while the list scenes pass 0 and a player id.
        var property = new ProfileDialogWindow.ProfileDialogSetting(_userId);
        SceneManager.Instance.AddScene<ProfileDialogWindow>(null, property);
    }
}
