/*
 * A character square that, on stop, hands item collection to a CollectionItemSquareLogic and, once
 * that finishes, removes the character and flips to a normal square. SetUp chooses the avatar
 * animation data from an NPC, a cutie or the user's current cutie, then passes the attributes to
 * the logic.
 */
using UnityEngine;

using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models;

using Beltelio;

public class CharacterCollectionItemSquare : NpcSquare
{
	[SerializeField]
	private CollectionItemSquareLogic _getCollectionItemLogic;

	public override bool showPreviewDice{ get{ return false; } }

	protected override string flipSquareImageNamePrefix{ get{ return "square_goods_change_"; } }

	public override void SetUp(PracticeController practiceController,int index, SquareBase square, SquareData squareData, System.Action onPassFinished=null, System.Action onStopFinished=null)
	{
		base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);
		
		var attrs = squareData.GetTypedAttrs<CharacterCollectionItemSquareAttrsData>();

		// Any type other than Npc or Cutie shows the user's current cutie, and the character id is
		// not used.
		switch(attrs.characterType){
		case CharacterType.Npc:
			var npcData = MasterDataManager.GetNpc( attrs.characterId );
			var animationData = npcData.avatarAnimationData;
			SetUpAvatar( animationData );
			break;
		case CharacterType.Cutie:
			var cutieData = MasterDataManager.GetCutie( attrs.characterId );
			SetUpAvatar( cutieData.avatarAnimationData );
			break;
		default:
			SetUpAvatar( MyUserData.Instance.GetCurrentCutieData().avatarAnimationData );
			break;
		}
		
		_getCollectionItemLogic.SetUp( index, practiceController, attrs );
	}

	public override void OnStop()
	{
		PrepareStop();

		_practiceController.HideTalker();
		
		// 待機アニメーション
		_practiceController.PlayAvatarAnimation( PlayerAvatarAnimation.AnimationName.Stand, false );
		
		// The logic calls OnTalkPlay when a talk should play and OnGetFinish when collection ends.
		_getCollectionItemLogic.StartGetCollectionItems( OnTalkPlay, OnGetFinish );
	}
	
	private void OnTalkPlay()
	{
		TalkPlay();
	}
	
	private void OnGetFinish()
	{
		ReleaseAvatar();
		
		// After the character is released, the player avatar is placed on this square again so it
		// no longer stands off to the side.
		FixPlayerAvatarPosition();
		
		StartCoroutine(CoFlipSquare(()=>{
			// The slot is rebuilt as a normal square before the stop is reported finished.
			_practiceController.SetUpSquare(_squareIndex);
			_onStopFinished();
		}));
	}
}
