/*
 * Fills one player cell in a list row. Every Setup overload loads the face thumbnail
 * asynchronously from an asset bundle and sets the 25-size stamina icon and the name. The first
 * overload also sets the position icon and chooses between the name-only and name-with-school
 * layouts. The widest overload runs the first, fills the optional stamina slider, yell and
 * infirmary widgets where they are assigned, and switches the layout between own team and other
 * team. maxStamina is used only by the slider in that overload.
 */
using Obtero.Assets;
using static Obtero.Const;
using UnityEngine;

public class ListPlayerColumn : MonoBehaviour
{
    [SerializeField] private UISprite faceSprite;
    [SerializeField] private UISprite staminaIconSprite;
    [SerializeField] private UISprite positionIconSprite;
    [SerializeField] private GameObject balloonGroup; // GameMenu_Batting04では表示しない
    [SerializeField] private GameObject playerNameOnlyGroup;
    [SerializeField] private UILabel playerNameLabel;
    [SerializeField] private GameObject playerNameWithSchoolGroup;
    [SerializeField] private UILabel playerNameWithSchoolLabel;
    [SerializeField] private UILabel schoolLabel;
    // 以下の4つは連打対決実装前と後とで切り分ける為GameMenu_TandaBatting系で利用
    [SerializeField] private GameObject playerInfoGroup;
    [SerializeField] private StaminaSlider staminaSlider;
    [SerializeField] private UISprite yellIcon;
    [SerializeField] private NumberImage yellCount;
    [SerializeField] private UISprite infirmaryIcon;
    [SerializeField] private NumberImage infirmaryCount;

    /// <summary>
    /// Size argument for the SpriteNameUtil icon names; MakePixelPerfect then sizes each sprite to
    /// the chosen image.
    /// </summary>
    readonly int _iconSize = 25;
    /// <summary>
    /// Own-team rows raise the name group to y 23 to leave room for playerInfoGroup; other-team
    /// rows keep it at y 0.
    /// </summary>
    private static readonly Vector3 _playerNameGroupMyTeamPosition = new Vector3(110.0f, 23.0f);
    private static readonly Vector3 _playerNameGroupOtherTeamPosition = new Vector3(110.0f, 0.0f);

    [SerializeField] private GameObject playerNameGroup;
    
    public void Setup(int face, int stamina, int maxStamina, FieldingPositionType position, string playerName, string schoolName = null)
    {
        SetUpFaceSpriteAssetBundle(face);
        
        staminaIconSprite.spriteName = SpriteNameUtil.GetStaminaIconSpriteName(_iconSize, stamina);
        positionIconSprite.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(_iconSize, position);
        staminaIconSprite.MakePixelPerfect();
        positionIconSprite.MakePixelPerfect();
        
        playerNameLabel.text = playerName;
        SetUpPlayerName(playerName, schoolName);
        
    }
    
    /// <summary>
    /// Shorter variant with no position icon and no layout switching, so group visibility set by an
    /// earlier call stays as it was.
    /// </summary>
    public void Setup(int face, int stamina, int maxStamina, string playerName)
    {
        SetUpFaceSpriteAssetBundle(face);
        
        staminaIconSprite.spriteName = SpriteNameUtil.GetStaminaIconSpriteName(_iconSize, stamina);
        staminaIconSprite.MakePixelPerfect();

        playerNameLabel.text = playerName;
    }

    public void Setup(int face, int stamina, int maxStamina, int remainYellCount, int remainStaminaRecoveryCount, FieldingPositionType position, string playerName, bool myTeamFlg, string schoolName = null)
    {
        Setup(face, stamina, maxStamina, position, playerName, schoolName);
        
        // The balloon is only ever hidden, and only for own team; nothing here shows it again, so
        // a reused column keeps it hidden.
        if (balloonGroup != null && myTeamFlg) {
            balloonGroup.SetActive(false);
        }
        
        if (staminaSlider != null) {
            staminaSlider.SetStamina(stamina, maxStamina, 0);
            staminaSlider.UpdateView();
        }
        
        if (yellIcon != null) {
            yellIcon.spriteName = SpriteNameUtil.GetGameYellIconName(remainYellCount);
            yellIcon.MakePixelPerfect();
        }
        
        if (yellCount != null) {
            yellCount.SetNumber(remainYellCount);
        }
        
        if (infirmaryIcon != null) {
            infirmaryIcon.spriteName = SpriteNameUtil.GetGameInfirmaryIconName(remainStaminaRecoveryCount);
            infirmaryIcon.MakePixelPerfect();
        }
        
        if (infirmaryCount != null) {
            infirmaryCount.SetNumber(remainStaminaRecoveryCount);
        }

        // playerInfoGroup and playerNameGroup are used without null checks, so this overload needs
        // both assigned.
        if (myTeamFlg) {
            playerInfoGroup.SetActive(true);
            playerNameGroup.transform.localPosition = _playerNameGroupMyTeamPosition;
        }
        else {
            playerInfoGroup.SetActive(false);
            playerNameGroup.transform.localPosition = _playerNameGroupOtherTeamPosition;
        }
    }

    public void SetParent(Transform newParent)
    {
        // Resets the local position so the column sits at its new parent's origin.
        transform.parent = newParent;
        transform.localPosition = Vector3.zero;
    }

    private void SetUpFaceSpriteAssetBundle(int face)
    {
        var assetInfo = AssetInfo.GetListCharaThumbAssetInfo();
        // MakePixelPerfect runs in the completion callback and only on success, because the
        // sprite's size is known only once the bundle asset has loaded; a failed load leaves the
        // size unchanged.
        faceSprite.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetListCharaThumbName(face)).OnCompleted(operation => {
            if(operation.Success){
                faceSprite.MakePixelPerfect();
            }
        });
    }

    private void SetUpPlayerName(string playerName, string schoolName)
    {
        if (string.IsNullOrEmpty(schoolName))
        {
            playerNameOnlyGroup.SetActive(true);
            playerNameWithSchoolGroup.SetActive(false);

            playerNameLabel.text = playerName;
        }
        else
        {
            playerNameOnlyGroup.SetActive(false);
            playerNameWithSchoolGroup.SetActive(true);

            playerNameWithSchoolLabel.text = playerName;
            schoolLabel.text = schoolName;
        }
    }
}
