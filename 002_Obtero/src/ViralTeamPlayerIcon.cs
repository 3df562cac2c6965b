/*
 * Icon for one member of a viral campaign team. Setup stores the campaign entry, builds a
 * normal-costume face from its player and shows the founder marker when isFounder is set.
 * OnTapIcon opens that player's profile dialog, so Setup must run before any tap.
 */
using UnityEngine;

/// <summary>
/// チームプレイヤー表示用チームアイコンクラス
/// </summary>
public class ViralTeamPlayerIcon : Beltelio.Scene.BaseScript {
	[SerializeField]
	private AvatarFaceIcon _faceIcon;
	[SerializeField]
	private GameObject _founderRoot;

	private Obtero.Models.Data.UserViralCampaignDetailData _userCampaign;
	public void Setup(UIAtlas atlas, Obtero.Models.Data.UserViralCampaignDetailData userCampaign) {
		this._userCampaign = userCampaign;
		var animationData = Obtero.Models.Data.PlayerAvatarAnimationData.Create<Obtero.Models.Data.AppealPlayerData>(userCampaign.player, Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal);
		this._faceIcon.SetUp(atlas, animationData, BaseAvatarAnimation.Face.Normal);
		this._founderRoot.SetActive(userCampaign.isFounder);
	}

	private void OnTapIcon()
	{
		var sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		// This reads the entry stored by Setup.
		var playerId = this._userCampaign.player.id;
		var setting = new ProfileDialogWindow.ProfileDialogSetting(0, playerId, ProfileDialogWindow.ProfileDialogButtonSet.Default);
		sceneManager.AddScene<ProfileDialogWindow>(null, setting);
	}
}
