/*
 * Shows a duel rival as an NPC avatar with a name, a position icon, a level/HP panel and an
 * optional aura. Setup(UserRivalData, ...) stores the rival and resets the aura. It takes the
 * largest hit point from the event's strongest rival, fills the info panel, then chains to
 * Setup(int, ...), which names the avatar and attaches a pooled NpcAvatarAnimation. UpdateHp and
 * UpdateRivalData later refresh the stored data and the panel. ReadyForBattle reveals the info,
 * while HideInfo and Leave hide it again, and Leave also walks the avatar to the gate point.
 * ReleasePoolingObject returns both the animation and this avatar to the pool.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Obtero.Common;
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;
//
// PitchingDuel、BattingDuel それぞれに配置するライバル
//
public class DuelRivalAvatar : DuelAvatar
{
	/// <summary>
	/// Backing store for the _baseAvatarAnimation override; stays null until UpdateNpcAnimationData
	/// first takes one from the pool.
	/// </summary>
	protected NpcAvatarAnimation _npcAvatarAnimation;
    [SerializeField]
    private DuelRivalInfo		_rivalInfo;
    [SerializeField]
    private ParticleSystem      _auraEffect;
    [SerializeField]
    private GameObject          _npcNameBackground;
    [SerializeField]
    private GameObject          _rivalNameBackground;
    [SerializeField]
    private UISprite            _rivalPositionIcon;

    /// <summary>
    /// The setter casts to NpcAvatarAnimation, so assigning any other BaseAvatarAnimation type
    /// throws InvalidCastException.
    /// </summary>
    protected override BaseAvatarAnimation _baseAvatarAnimation { get { return _npcAvatarAnimation; } set { _npcAvatarAnimation = (NpcAvatarAnimation)value; } }

    private UserRivalData   _userRivalData;
    public UserRivalData userRivalData
    {
        get { return _userRivalData; }
    }
    
    /// <summary>
    /// Null until first computed; Setup recomputes it on every call, while UpdateRivalData computes
    /// it only while it is still null.
    /// </summary>
    private System.Nullable<int> _largestHitPoint;

    // ライバル表示
    public virtual void Setup(UserRivalData rival, DuelAvatarPosition avatarPosition)
	{
        _userRivalData = rival; 

		_auraEffect.gameObject.SetActive(false);
		_auraEffect.Clear ();

		
		RivalLevelData maxLifeLevelData = MasterDataManager.GetStrongestRival(rival.eventId);
		// Defaults to int.MaxValue when the event has no strongest-rival data, so the .Value read
		// below always has a value.
		_largestHitPoint = int.MaxValue;
		if (maxLifeLevelData != null)
		{
			_largestHitPoint = maxLifeLevelData.life;
		}

        // The icon shows the rival's role, which is the opposite of the minigame: batter in
        // PitchingDuel, pitcher in every other type.
        if( rival.minigameType == Obtero.Const.MinigameType.PitchingDuel )
        {
            _rivalPositionIcon.spriteName = "batter_icon";
        }
        else{
            _rivalPositionIcon.spriteName = "pitcher_icon";
        }

		this._rivalInfo.Setup (rival.levelData.level, rival.remainLife, rival.levelData.life, _largestHitPoint.Value);

		// Passes the rival's own name; if it is null or empty, the NPC master-data name is used
		// instead.
		Setup (rival.characterId, avatarPosition, rival.name);
	}

    public void Setup(int npcId, DuelAvatarPosition avatarPosition, string name = null)
    {
        // The master-data lookup result is used without a null check.
        NpcData npcData = MasterDataManager.GetNpc(npcId);
        if (string.IsNullOrEmpty(name))
        {
            this._name.SetName(npcData.name);
        }
        else
        {
            this._name.SetName(name);
        }
        UpdateNpcAnimationData(npcData, avatarPosition);
    }

    /// <summary>
    /// NPCデータを更新します.
    /// </summary>
    /// <param name="npc">Npc.</param>
    private void UpdateNpcAnimationData(NpcData npc, DuelAvatarPosition avatarPosition)
	{
			NpcAvatarAnimationData animationData = new NpcAvatarAnimationData(npc);
			// Only the first call takes an animation from the pool; later calls reuse it and just
			// reload its data through SetUp.
			if (_npcAvatarAnimation == null)
			{
				_npcAvatarAnimation = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
				_npcAvatarAnimation.transform.parent = _avatarContainer;
				_npcAvatarAnimation.transform.localScale = Vector3.one;
				_npcAvatarAnimation.transform.localPosition = Vector3.zero;
			}
			_npcAvatarAnimation.SetUp(animationData, null);
			_npcAvatarAnimation.renderQueueAdjuster.targetWidget = avatarPosition.avatarDepth;
			// The info panel and name start hidden here and are revealed only by ReadyForBattle.
			HideInfo();
			Setup(avatarPosition);
	}

	public void UpdateHp(UserRivalData userRivalData)
	{
		if (null != userRivalData) {
            _userRivalData = userRivalData;
            // false makes the gauge jump straight to the new value with no tween.
            _rivalInfo.UpdateHpGauge(userRivalData.remainLife, false);
        }
    }

    public void UpdateRivalData(UserRivalData userRivalData)
    {
        if (null != userRivalData) {
            _userRivalData = userRivalData; 

            if (userRivalData.rivalData.minigameType == Obtero.Const.MinigameType.PitchingDuel) {
                _rivalPositionIcon.spriteName = "batter_icon";
            } else {
                _rivalPositionIcon.spriteName = "pitcher_icon";
            }

            // Looks up the strongest rival only on the first call; after that the cached value is
            // reused, unlike Setup.
            if (!_largestHitPoint.HasValue) {
                _largestHitPoint = int.MaxValue;
                var maxLifeLevelData = MasterDataManager.GetStrongestRival (userRivalData.eventId);
                if (maxLifeLevelData != null) {
                    _largestHitPoint = maxLifeLevelData.life;
                }
            }

            _rivalInfo.Setup(userRivalData.levelData.level, userRivalData.remainLife,
                userRivalData.levelData.life, _largestHitPoint.Value);
        }
    }

    public void Play(NpcAvatarAnimation.AnimationName animationName)
	{
		if (null != _npcAvatarAnimation) {
			_npcAvatarAnimation.Play (animationName);
		}
	}


    protected override void IdleAnimation()
    {
        Play(NpcAvatarAnimation.AnimationName.PitchingWait);
    }


    protected override void ReleasePoolingObject()
    {
        Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject<NpcAvatarAnimation>(_npcAvatarAnimation);
        Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject<DuelRivalAvatar>(this);
    }

    /// <summary>
    /// ライバルアイコンのタップ判定及びライバルの名前表示の切り替え.
    /// </summary>
    /// <param name="canShow">true：ライバルアイコンをタップ判定, false：ライバルアイコンタップ不可.</param>
    public void CanShowNameByTap(bool canShow)
    {
        // Does nothing unless the message area and both name backgrounds are assigned.
        if (_rectMessage == null || _npcNameBackground == null || _rivalNameBackground == null)
            return;
        
        Collider collider = _rectMessage.GetComponent<Collider>();
        if (collider != null)
        {
            collider.enabled = canShow;
        }

        // true shows the NPC name background with a tappable collider (HideInfo); false shows the
        // rival name background with taps off (ReadyForBattle).
        _npcNameBackground.SetActive(canShow);
        _rivalNameBackground.SetActive(!canShow);
    }


	public void ReadyForBattle()
	{
		if (null == _npcAvatarAnimation || null == _rivalInfo || null == _name)
			return ;			// 非表示中に来る場合がある

        CanShowNameByTap(false);

		_npcAvatarAnimation.direction = avatarPosition.direction;
		_rivalInfo.Show(true);
		_name.transform.localScale = Vector3.one;
		_name.Show();
        // The aura appears only for rivals whose rival data is of the Bonus type.
        if( userRivalData != null && 
            userRivalData.rivalData != null && 
            userRivalData.rivalData.type == RivalData.Type.Bonus)
        {
            ShowAura();
        }
		// 向きを戻す
		_npcAvatarAnimation.direction = avatarPosition.direction;

		AdjustPositionZ ();
	}

	public void HideInfo()
	{
        CanShowNameByTap(true);
		_rivalInfo.Hide();
		_name.Hide();
	}

	public void BackToFirstAnimation()
	{
		// Needs a second animation slot; index 1 is the one checked for an opponent.
		if( avatarPosition.animations.Count < 2 )
			return ;
		DuelBaseAnimation nextAnimation = avatarPosition.animations[1];
		int nextIndex = avatarPosition.avatarIndexs[1];
		// If slot 1 has no opponent at this avatar's index, the avatar is removed from that slot
		// and sent back to animation 0.
		if( !nextAnimation.HasOpponent(nextIndex) )
		{
			avatarPosition.animations[1].ClearAvatar(this);
			GoAndPlayAnimation(0, null, false);
		}
	}

	public void ShowAura()
	{
		_auraEffect.gameObject.SetActive(true);
		_auraEffect.Play ();
	}
	
	public void HideAura()
	{
		_auraEffect.gameObject.SetActive(false);
		_auraEffect.Clear ();
	}

	/// <summary>
	/// With clearAvatar false, the avatar stays registered in its first animation while it walks
	/// away.
	/// </summary>
	public void Leave(CompleteDelegate onComplete = null, bool clearAvatar = true)
	{
		HideInfo();
		HideAura ();
		if( clearAvatar )
			firstAniamtion.ClearAvatar(this);

		FormatAnimation ();
		Run ();
		isMoving = true;
		Vector3 target = avatarPosition.gatePoint.transform.position;
		// 自キャラと敵キャラは鏡合わせ
		_baseAvatarAnimation.direction = _cacheTransform.position.x > target.x ? 
			BaseAvatarAnimation.Direction.FrontLeft : BaseAvatarAnimation.Direction.FrontRight;
		
		// Distance is measured in the parent's local space, and time = distance / movingSpeed; for
		// example, 3 units at speed 1.5 takes 2 seconds.
		float distance = Vector2.Distance (_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(target));
		float time = distance / movingSpeed;
		// Kills any tween still running on the transform so two movements never fight over
		// position.
		HOTween.Kill(_cacheTransform);

		HOTween.To (_cacheTransform, time, 
		           new TweenParms().Prop ("position", target)
		                .Ease(EaseType.Linear)
		                .OnComplete (     () =>
			{
				isMoving = false;
				if( onComplete != null ) onComplete();
			}));
	}

	public void SetPosition(DuelAvatarPosition position)
	{
		avatarPosition = position;
		// Puts the avatar at the gate point and copies the local scale of the position object.
		_cacheTransform.position = position.gatePoint.position;
		_cacheTransform.localScale = position.transform.localScale;
	}

	protected override IEnumerator PlayWaitAction ()
	{
		if( _npcAvatarAnimation == null )
			yield break;

		// Plays the wait action once, polling each frame until it ends, then returns to the
		// looping wait pose.
		Play ("PitchingWaitAction");
		while (_npcAvatarAnimation.isPlaying)
			yield return 0;
		Play ("PitchingWait");
	}
}
