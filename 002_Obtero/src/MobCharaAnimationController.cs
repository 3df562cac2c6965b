/*
 * Wraps one crowd avatar in parameterless private methods that can only be reached by name, such
 * as from animation events. Each method either plays one named clip on the avatar or shifts the
 * crowd's depth. The clip methods log and skip while the crowd has no avatar yet; the depth
 * methods skip only when the crowd itself is missing. Play stores the completion callback and
 * hands it to the base class's CoPlayAnimation.
 */
using UnityEngine;

public class MobCharaAnimationController : SpeedScaleAnimation
{
	[SerializeField]
	private MobCrowdAvatarAnimation _crowd;			//キャラのハコ
	private UIWidget[] _widgets;
	private OnBaseGameAnimationComplete _callback;
		
	public override void Awake()
	{
		base.Awake();
	}

	//何も切り替えないデフォルト待機
	void Stand()
	{
		// Each call looks the clip up by name on the avatar's own Animation component. With no
		// avatar yet, the call only writes a log line.
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownStay");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//歩く １
	void Walk_01()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownWalk_01");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//歩く ２
	void Walk_02()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownWalk_02");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	void Walk_Back()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("Walk_Back");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//走る １
	void Run_01()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownRun_01");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//走る ２
	void Run_02()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownRun_02");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//走る ３
	void Run_03()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownRun_03");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//談話
	void Talk()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownTalk");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//你好
	void Hello()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownHello");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//高興跳
	void HappyJump()
	{
		if(_crowd.avatar != null)
		{
			_crowd.avatar.GetComponent<Animation>().Play("TownHappyJump");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	void Depth_plus10()
	{
		if(_crowd != null)
		{
			// Reads the current depth and writes it back changed, so calls stack: from 0,
			// Depth_plus10 twice gives 20, and Depth_minus20 below brings it back to 0.
			_crowd.depth = _crowd.depth + 10;
		}
	}

	void Depth_plus20()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth + 20;
		}
	}
	
	void Depth_plus50()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth + 50;
		}
	}

	void Depth_plus100()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth + 100;
		}
	}
	
	void Depth_plus400()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth + 200;
		}
	}

	
	void Depth_plus200()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth + 200;
		}
	}
	
	void Depth_minus20()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth - 20;
		}
	}
	
	void Depth_minus50()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth - 50;
		}
	}

	void Depth_minus100()
	{
		if(_crowd != null)
		{
			_crowd.depth = _crowd.depth - 100;
		}
	}

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		// The base Play runs first. The callback is then kept in _callback and passed, with a
		// label string, to CoPlayAnimation, which runs as a coroutine on this object.
		base.Play(callback,args);
		
		_callback = callback;
		
		StartCoroutine( CoPlayAnimation( _callback ,"MobCharaAnimationController" ) );
		
		Debug.Log("Play");
	}
}
