/*
 * Fills the pair-training partner panel from the practice service state and does nothing when the
 * practice is not pair training. It shows the partner's name and friendship before and after the
 * practice. It also requests a face render, applying it to the icon when the atlas arrives.
 */
using Beltelio;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using System.Collections.Generic;
using UnityEngine;

public class PracticeResultPairPlayerInfo : MonoBehaviour
{
	[SerializeField]	private AvatarFaceIcon	_faceIcon;
	[SerializeField]	private UILabel			_playerName;

	[SerializeField]	private NumberImage		_oldFriendship;
	[SerializeField]	private NumberImage		_newFriendship;
	
	
	public void Setup()
	{
		var practiceState	= PracticeServiceGenerated.New().GetState();
		if (!practiceState.isPairTraining)	return;

		PairTrainingPlayerData playerData	= practiceState.pairTrainingPlayer;
		PlayerAvatarAnimationData animationData		= PlayerAvatarAnimationData.Create(playerData, PlayerAvatarAnimationData.CostumeType.Normal);
		_playerName.text					= playerData.name;

		_oldFriendship.number	= practiceState.beforeFriendship;
		// The old value comes from the state's saved value; the new one is the partner's current
		// friendship.
		_newFriendship.number	= practiceState.pairTrainingPlayer.friendship;

		// The face is set only in this callback, so the icon stays unset until rendering finishes.
		Singleton<RenderManager>.Instance.RenderAvatarFaces((atlas)=>{
			_faceIcon.SetUp(atlas, animationData, BaseAvatarAnimation.Face.Normal);
		}, new List<PlayerAvatarAnimationData>{animationData});
	}
}
