/*
 * A square that holds a character avatar under _avatarRoot and moves it aside when the player
 * stops there, so the player and the character stand side by side. SetUp makes sure a root
 * transform exists, and SetUpAvatar fixes the base position and builds the avatar. PrepareStop
 * tweens the root to one side and turns the avatar, while GetAvatarPosition puts the player on the
 * other side. OnLeave ends any running tween and tweens back, and FlipToNormalSquare releases the
 * avatar, flips the tile and has the controller set this index up again.
 */
using UnityEngine;

using Beltelio;

using Holoville.HOTween;

public partial class AvatarSquare : FlippableSquare
{
	[SerializeField]
	protected Transform _avatarRoot;

	private Vector3 _basePosition;

	protected BaseAvatarAnimation _avatar;

	// @param isStop スクエア場所に静止しているか
	public override Vector3 GetAvatarPosition(bool isStop=false)
	{
		var position = base.GetAvatarPosition(isStop);
		if(isFlipped || !isStop || _avatar == null){
			return position;
		}else{
			// The player goes to the side opposite the avatar. For example, with the next move to
			// the left the player sits at x plus 45 (180/4 in integer maths), while PrepareStop
			// moves the avatar to minus 45.
			int xSign = nextDirection.IsLeft()? 1 : -1 ;
			position.x = transform.localPosition.x + xSign * 180/4;
			return position;
		}
	}

	public override Vector3 GetOptionAvatarPosition(bool isStop = false)
	{
		if(!isStop || _avatar == null){
			return GetAvatarPositionInSide(RuntimeSquareBase.Side.Left);
		}else{
			var position = GetCenterPosition();
			// When a character is present, the option avatar stands 22.5 above the square's centre
			// instead of at the left side.
			position.y = transform.localPosition.y + 22.5f;
			return position;
		}
	}

	public override int GetOptionAvatarDepth()
	{
		if(_avatar != null){
			// Nine below the avatar's widget depth, so the option avatar is drawn behind the
			// character.
			return _avatar.renderQueueAdjuster.targetWidget.depth - 9;
		}else{
			return base.GetOptionAvatarDepth();
		}
	}

	public override void SetUp(PracticeController practiceController,int index, SquareBase square, Obtero.Models.Data.SquareData squareData, System.Action onPassFinished=null, System.Action onStopFinished=null)
	{
		base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);

		if(_avatarRoot == null){
			_avatarRoot = new GameObject("AvatarRoot").transform;
			_avatarRoot.parent = transform;
			_avatarRoot.localScale = Vector3.one;
		}
	}

	public override void OnEnter(bool isStop=false)
	{
		if(!isStop || _avatar == null){
			return;
		}

		PrepareStop();
	}

	public override void PrepareStop()
	{
		int xSign = nextDirection.IsLeft()? -1 : 1 ;
		var to = _basePosition;
		// The root is a child of the square, so this x is relative to the square and its sign is
		// the reverse of the player's offset.
		to.x = xSign * 180/4;

		HOTween.To( _avatarRoot, 0.1f, new TweenParms()
		           .Prop("localPosition",to)
		           .Ease(EaseType.Linear)
		           .OnComplete(()=>{
						if(_avatar != null){
							// The avatar faces front-right after moving to the right and
							// front-left after moving to the left.
							_avatar.direction = xSign > 0 ? BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;
						}
					}));
	}

	public override void OnLeave()
	{
		if(_avatar == null){
			return;
		}

		// Completing any pending PrepareStop tween first lets the return tween start from a
		// settled position.
		HOTween.Complete(_avatarRoot);
		HOTween.To( _avatarRoot, 0.1f, new TweenParms().Prop("localPosition", _basePosition).Ease(EaseType.Linear));
	}

	protected void SetUpAvatar(object animationData)
	{
		// as the prefab filled: the avatar's solid group, whose first widget sets the depth the avatar draws at
		if (_solidWidgetGroups.Length == 0) {
			_solidWidgetGroups = new UIWidgetGroup[] { gameObject.AddComponent<UIWidgetGroup>() };
			_solidWidgetGroups[0].widgets = new UIWidget[] { NGUITools.AddChild<UISprite>(gameObject) };
		}
		// The root sits 40 below the square's origin, and its z is one greater than the default
		// avatar position's z.
		_basePosition = new Vector3( 0,-40,GetAvatarPosition().z + 1);
		_avatarRoot.localPosition = _basePosition;

		CreateAndSetupAvatar(animationData);
	}

	protected void FixPlayerAvatarPosition()
	{
		_practiceController.avatar.SetPosition(this);
	}

	protected void FlipToNormalSquare(OnFlipSquareComplete onComplete=null)
	{
		ReleaseAvatar();

		StartCoroutine(CoFlipSquare(()=>{
			// Setting this index up again after the flip rebuilds the slot as its normal square
			// before the caller's callback runs.
			_practiceController.SetUpSquare(_squareIndex);
			if(onComplete != null) onComplete();
		}));
	}
}
