/*
 * Shows one player's avatar animation inside a profile container, borrowing a
 * PlayerAvatarAnimation from the shared PoolingManager. SetUp takes or reuses the pooled avatar,
 * parents it here, and builds its animation data from playerData. Play runs SetUp, and once the
 * avatar reports it is ready, it shows the avatar and starts the stand animation. ReleaseAvatar
 * hands the avatar back to the pool, and _isPlayCall keeps it hidden between a setup and a
 * finished Play.
 */
using UnityEngine;
using System.Collections;
using Beltelio;

/// <summary>
/// 選手アニメーション表示用ベースContainerクラス
/// </summary>
public class ProfileAnimation : BaseGameAnimation
{

	/// <summary>
	/// 選手のデータ
	/// </summary>
	public Obtero.Models.Data.ProfilePlayerSimpleData playerData { private get; set;}
	
	[SerializeField] private PlayerAvatarAnimation _playerAvatarPrefab = null;
	private PlayerAvatarAnimation _playerAvatarInstance = null;
	/// <summary>
	/// Set once Play's setup callback has shown the avatar; while it is false, InitIntance hides
	/// the avatar.
	/// </summary>
	private bool _isPlayCall = false;
	
	public PlayerAvatarAnimation playerAvatar {
		get{
			return _playerAvatarInstance;		
		}	
	}

	public void UpdateAtlas(BaseAvatarAnimation.OnUpdateAtlasDelegate callback = null) {
		if(playerAvatar != null) {			
			playerAvatar.UpdateAtlas(callback);
		}
	}

	private void InitIntance()
	{
		if(_playerAvatarInstance == null)
		{
			// The pool is registered lazily with one instance and the Add shortage behaviour, so
			// the first container that needs an avatar creates the pool.
			if(!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
			{
				Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(
					_playerAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add);
			}

			_playerAvatarInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}

		// The avatar's renderQueueAdjuster is destroyed on every call, including when the instance
		// is reused.
		Object.Destroy(_playerAvatarInstance.renderQueueAdjuster);

		_playerAvatarInstance.transform.parent = this.transform;
		_playerAvatarInstance.gameObject.layer = transform.gameObject.layer;
		if(!_isPlayCall){
			playerAvatar.gameObject.SetActive(false);
		}
		
		// Fixed display transform: 1.15 times scale in x and y, and an offset of -10 on the local
		// z axis.
		var scale = _playerAvatarInstance.transform.localScale;
		scale.x = 1.15f;
		scale.y = 1.15f;
		scale.z = 1f;
		_playerAvatarInstance.transform.localScale = scale;
		_playerAvatarInstance.transform.localPosition = new Vector3(0, 0, -10);
		
		_playerAvatarInstance.direction = PlayerAvatarAnimation.Direction.FrontRight;
	}

	public void ReleaseAvatar()
	{
		if(_playerAvatarInstance != null)
		{
			_playerAvatarInstance.Release();
			// The avatar goes back to the pool only while it is still parented here; otherwise the
			// reference is dropped without releasing it.
			if(_playerAvatarInstance.transform.parent == this.transform)
			{
				Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarInstance);
			}
			_playerAvatarInstance = null;
			_isPlayCall = false;
		}
	}

	public override void Format()
	{
		// The played flag is cleared only while an avatar is held, so the next InitIntance hides
		// that avatar again.
		if(_playerAvatarInstance != null){
			_isPlayCall = false;
		}
		base.Format();
	}

	/// <summary>
	/// プレイヤーを指定してアップデートする
	/// </summary>
	public void SetUp(BaseAvatarAnimation.OnUpdateAtlasDelegate OnSetUpComplete)
	{
		InitIntance();

		if (playerData != null) {
			// The signed-in user's own non-main player is built from its avatar data; the main
			// player and other users' players are built from the full profile data.
			if (playerData.userId == Obtero.Models.Data.MyUserData.Instance.id && playerData.id != Obtero.Models.Data.MyUserData.Instance.mainPlayer.id) {
				_playerAvatarInstance.SetUp(
					Obtero.Models.Data.PlayerAvatarAnimationData.CreateFromAvatar(playerData.avatar, Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal),
					OnSetUpComplete);
			} else{
				var user = Obtero.Models.Data.PlayerAvatarAnimationData.Create(playerData, Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal);
				_playerAvatarInstance.SetUp(user, OnSetUpComplete);
			}
		} else if (OnSetUpComplete != null) {
			// With no player data, the callback runs at once and the avatar gets no new animation
			// data.
			OnSetUpComplete();
		}

		base.SetUp();
	}

	public void Play(BaseAvatarAnimation.OnUpdateAtlasDelegate OnSetUpComplete, PlayerAvatarAnimation.Direction direction = PlayerAvatarAnimation.Direction.FrontRight)
	{

		SetUp(()=>{
			// The caller's callback runs before the avatar is shown; the null check after it
			// covers a ReleaseAvatar that happened during setup or inside that callback.
			if(OnSetUpComplete != null){
				OnSetUpComplete();				
			}
			if(_playerAvatarInstance == null){
				return;
			}
			_playerAvatarInstance.gameObject.SetActive(true);
			_isPlayCall = true;
			_playerAvatarInstance.direction = direction;
			// Coroutines need an active object, so an inactive container gets StandThenPause
			// instead.
			if(this.gameObject != null && this.gameObject.activeInHierarchy){
				StartCoroutine(CoPlay());
			}else{
				_playerAvatarInstance.StandThenPause();
			}
			
			base.Play();
			
		});
	}
	
	private IEnumerator CoPlay()
	{
		// Waits until the end of the frame and then checks again, since the avatar may have been
		// released in between.
		yield return new WaitForEndOfFrame();
		if(_playerAvatarInstance != null)
		{
			_playerAvatarInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);
		}
	}

	/*スケールを設定する*/
	public void SetScale(float scaleX, float scaleY){
		if(_playerAvatarInstance != null)
		{
			_playerAvatarInstance.transform.localScale = new Vector3(scaleX,scaleY,1);
		}
	}
}
