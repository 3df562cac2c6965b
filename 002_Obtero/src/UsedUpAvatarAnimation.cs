/*
 * Stages one or two pooled NPC avatars that run in and then strike poses. Setup takes both avatars
 * from the pool the first time, parents them to their containers and gives them the same data and
 * depth widget. Show hides the second avatar, runs the first in from x 480 to 150 over 0.6 s and
 * calls back once it stands. UsedUpAnimation then puts the first avatar in the pose for an index
 * and, when the band flag is set, adds the second avatar half the wait later at the next index.
 * Release returns both avatars to the pool, after which Setup fetches new ones.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;

public class UsedUpAvatarAnimation : BaseScript
{
    
    public delegate void OnShowCompleteDelegate();
    public delegate void OnShockDelegate();
    
    [SerializeField] RouletteNumber				_rouletteNumber;
    [SerializeField] GameObject					_npcAvatarContainer;
    [SerializeField] UIWidget					_npcTargetDepth;
    [SerializeField] GameObject					_npcAvatarBandContainer;
    
    NpcAvatarAnimation							_npcAvatarAnimation;
    NpcAvatarAnimation							_npcAvatarBandAnimation;
    OnShowCompleteDelegate 						_onShowCompleted;

    /// <summary>
    /// Delay before the pose sound plays.
    /// </summary>
    private float _seDelayTime = 0.05f;

	public void Setup()
	{
		// The null checks keep the avatars across repeated Setup calls; only Release clears them.
		if (_npcAvatarAnimation == null)
		{
			_npcAvatarAnimation = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
            // The avatar is reparented at the container origin with unit scale and no rotation, so
            // any move or tilt of the container carries it.
            _npcAvatarAnimation.transform.parent = _npcAvatarContainer.transform;
            _npcAvatarAnimation.transform.localPosition = Vector3.zero;
            _npcAvatarAnimation.transform.localScale = Vector3.one;
            _npcAvatarAnimation.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
        
		if (_npcAvatarBandAnimation == null)
		{
			_npcAvatarBandAnimation = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
            _npcAvatarBandAnimation.transform.parent = _npcAvatarBandContainer.transform;
            _npcAvatarBandAnimation.transform.localPosition = Vector3.zero;
            _npcAvatarBandAnimation.transform.localScale = Vector3.one;
            _npcAvatarBandAnimation.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
        
        // Show replaces this starting spot by moving the container to x 480.
        _npcAvatarContainer.transform.localPosition = new Vector3(380.0f, 0.0f, 0.0f);
        const int npcId = 107;
        _npcAvatarAnimation.SetUp(new NpcAvatarAnimationData(npcId, BaseAvatarAnimation.Figure.Normal, false, NpcAvatarAnimationData.CostumeType.Normal, 0), null);
        _npcAvatarAnimation.renderQueueAdjuster.targetWidget = _npcTargetDepth;
        _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Stand);
        _npcAvatarAnimation.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // The second avatar is set up but not played here. It takes its render queue from the same
        // widget and stays hidden until a band pose.
        _npcAvatarBandAnimation.SetUp(new NpcAvatarAnimationData(npcId, BaseAvatarAnimation.Figure.Normal, false, NpcAvatarAnimationData.CostumeType.Normal, 0), null);
        _npcAvatarBandAnimation.renderQueueAdjuster.targetWidget = _npcTargetDepth;
	}
	
    public void Show(OnShowCompleteDelegate callback)
    {
        _onShowCompleted = callback;

        _npcAvatarBandAnimation.gameObject.SetActive(false);

        _npcAvatarContainer.transform.localPosition = new Vector3(480.0f, 0.0f, 0.0f);
        // Rotation is cleared because poses 3 and 4 tilt the container by 14 degrees.
        _npcAvatarContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
        
        StartCoroutine(CoShowWait());
    }
    
    IEnumerator CoShowWait()
    {
        _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Run);

        HOTween.To(_npcAvatarContainer.transform, 0.6f,
                   new TweenParms().Prop("localPosition", new Vector3(150.0f, 0.0f, 0.0f)));
        
        // The wait matches the 0.6 s tween, so the stand pose starts as the run ends.
        yield return new WaitForSeconds(0.6f);

        _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Stand);

        if (_onShowCompleted != null)
        {
            _onShowCompleted();
        }
    }

    public void UsedUpAnimation(int index, bool isBand, float waitTime)
    {
        // A band delays the second pose, so a coroutine is needed; otherwise only the first avatar
        // poses, at once.
        if (isBand)
        {
            StartCoroutine(CoUsedUpAnimation(index, waitTime));
        }
        else
        {
            UsedUpAnimationPlay(index, _npcAvatarAnimation, _npcAvatarContainer);
        }
    }

    IEnumerator CoUsedUpAnimation(int index, float waitTime)
    {
        UsedUpAnimationPlay(index, _npcAvatarAnimation, _npcAvatarContainer);

        // Waits half the given time, for example 0.5 s for a waitTime of 1.0.
        yield return new WaitForSeconds(waitTime / 2.0f);
        
        _npcAvatarBandAnimation.gameObject.SetActive(true);
        // The second avatar takes the next pose slot, wrapping after five. With index 1, the first
        // avatar stands at (-220, -30) facing front right and the second at (220, -30) facing
        // front left; with index 4, the second avatar goes to slot 0.
        UsedUpAnimationPlay((index + 1) % 5, _npcAvatarBandAnimation, _npcAvatarBandContainer);
    }
    
    /// <summary>
    /// Plays the pose, then places the given container for the index. Slots 0 to 2 stand low, slots
    /// 3 and 4 sit raised and tilted 14 degrees either way, and any other index, negative ones
    /// included, matches slot 4.
    /// </summary>
    void UsedUpAnimationPlay(int index, NpcAvatarAnimation avatar, GameObject avatarContainer)
    {
        avatar.Play(NpcAvatarAnimation.AnimationName.UsedUp);
        
        switch (index)
        {
        case 0:
            avatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
            avatarContainer.transform.localPosition = new Vector3(220.0f, 0.0f, 0.0f);
            avatarContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
            break;
        case 1:
            avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
            avatarContainer.transform.localPosition = new Vector3(-220.0f, -30.0f, 0.0f);
            avatarContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
            break;
        case 2:
            avatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
            avatarContainer.transform.localPosition = new Vector3(220.0f, -30.0f, 0.0f);
            avatarContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
            break;
        case 3:
            avatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
            avatarContainer.transform.localPosition = new Vector3(160.0f, 147.0f, 0.0f);
            avatarContainer.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 14.0f));
            break;
        case 4:
            avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
            avatarContainer.transform.localPosition = new Vector3(-160.0f, 147.0f, 0.0f);
            avatarContainer.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -14.0f));
            break;
        default:
            avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
            avatarContainer.transform.localPosition = new Vector3(-160.0f, 147.0f, 0.0f);
            avatarContainer.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -14.0f));
            break;
        }

        // Invoke finds PlaySE by name after _seDelayTime, which is 0.05 s unless changed.
        Invoke("PlaySE", _seDelayTime);
    }

    private void PlaySE()
    {
        // Integer Random.Range gives 0 or 1 with even odds, picking one of the two sounds.
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            Singleton<SoundManager>.Instance.PlaySE(SeId.ExpUp1, 0);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySE(SeId.ExpUp2, 0);
        }
    }
    
    /// <summary>
    /// Only the first avatar returns to standing.
    /// </summary>
    public void Stop()
    {
        _npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.Stand);
    }
    
    /// <summary>
    /// Each avatar is released, returned to the pool and nulled, so the next Setup fetches fresh
    /// ones. Calling Release again before Setup would dereference null.
    /// </summary>
    public void Release()
    {
        _npcAvatarAnimation.Release();
        _npcAvatarBandAnimation.Release();
        
        Singleton<PoolingManager>.Instance.ReleasePoolingObject(_npcAvatarAnimation);
        Singleton<PoolingManager>.Instance.ReleasePoolingObject(_npcAvatarBandAnimation);
        _npcAvatarAnimation = null;
        _npcAvatarBandAnimation = null;
    }
}
