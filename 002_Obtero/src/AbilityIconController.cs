/*
 * Fills the icon area of the ability-up cut-in with two optional blocks: the training pair partner
 * (face, name, bonus number) and the facility (sprite, name, level). Each block is hidden on Awake
 * and on every Setup, then shown only when its data is non-null. The partner's face is rendered
 * asynchronously, so the icon is filled in when the render callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Holoville.HOTween;

public class AbilityIconController : BaseScript
{
    [SerializeField] GameObject _facility;
    [SerializeField] GameObject _pair;

    //  施設アイコン
    [SerializeField] UISprite _facilitySprite;
    
    [SerializeField] UILabel _facilityNameLabel;
    
    [SerializeField] NumberImage _facilityLvNumberImage;

    //  ペアアバター
    [SerializeField] AvatarFaceIcon _avatarFaceIcon;
    
    [SerializeField] UILabel _avatarName;
    
    [SerializeField] NumberImage _pairNumberImage;

    public override void Awake()
    {
        base.Awake();
        ResetObject();
    }

    private void ResetObject()
    {
        _facility.gameObject.SetActive(false);
        _pair.gameObject.SetActive(false);
    }

    /// <summary>
    /// Either argument may be null; a null argument leaves its block and the matching child objects
    /// hidden.
    /// </summary>
    public void Setup(UserFacilityLargeData facility, PairTrainingPlayerData pairPlayerData, AbilityType type)
    {
        ResetObject();

        if (pairPlayerData != null)
        {
            _pair.gameObject.SetActive(true);
            _avatarFaceIcon.gameObject.SetActive(true);
            _avatarName.gameObject.SetActive(true);

            _avatarName.text = pairPlayerData.name;
            // The number shown is the partner's gauge percent minus 100, e.g. 120 shows 20.
            _pairNumberImage.SetNumber(pairPlayerData.abilityGaugePercent - 100);
            _pairNumberImage.gameObject.SetActive(true);

            //ペアのアバターをrenderする
            PlayerAvatarAnimationData pairAnimationData;
            // With no avatar on the pair data, the face is built from the master-data avatar
            // fetched with id 1.
            if (pairPlayerData.avatar == null)
            {
                pairAnimationData = PlayerAvatarAnimationData.CreateFromAvatar(MasterDataManager.GetAvatar(1), PlayerAvatarAnimationData.CostumeType.Normal);
            }
            else
            {
                pairAnimationData = PlayerAvatarAnimationData.Create<PairTrainingPlayerData>(pairPlayerData, PlayerAvatarAnimationData.CostumeType.Normal);
            }
            // Rendering happens outside this call; the face icon is set up only when the atlas
            // arrives in the callback.
            Singleton<RenderManager>.Instance.RenderAvatarFaces(atlas =>
            {
                _avatarFaceIcon.SetUp(atlas, pairAnimationData, BaseAvatarAnimation.Face.Normal);
            }, new List<PlayerAvatarAnimationData> { pairAnimationData });
        }
        else
        {
            _avatarName.gameObject.SetActive(false);
            _avatarFaceIcon.gameObject.SetActive(false);
            _pairNumberImage.gameObject.SetActive(false);
        }

        // The sprite is made pixel-perfect after its name changes, so it takes the new image's
        // native size.
        if (facility != null) 
        {
            _facility.gameObject.SetActive(true);
            _facilitySprite.spriteName = facility.GetImageName();
            _facilitySprite.MakePixelPerfect();

            _facilityNameLabel.text = facility.GetFacilityName();
                
            _facilityLvNumberImage.SetNumber( facility.level);
            _facilitySprite.gameObject.SetActive(true);
            _facilityNameLabel.gameObject.SetActive(true);
            _facilityLvNumberImage.gameObject.SetActive(true);
        }
        else
        {
            _facilitySprite.gameObject.SetActive(false);
            _facilityNameLabel.gameObject.SetActive(false);
            _facilityLvNumberImage.gameObject.SetActive(false);
        }
    }
}
