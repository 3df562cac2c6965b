/*
 * Drives a scene with two crowd avatars, four facility objects and six onomatopoeia objects
 * through parameterless private methods that can only be reached by name, such as from animation
 * events. crowd_1 gets the front-facing town clips and the depth shifts; crowd_2 gets the
 * back-facing clips. The avatar clip methods log and skip while an avatar is missing, and the
 * facility methods warn when their object is unassigned. The onomatopoeia methods have no null
 * check, so every onomatopoeia field must be assigned. Play forwards the completion callback to
 * the base class's CoPlayAnimation.
 */
using UnityEngine;

public class MobCharaButtonAnimationController : SpeedScaleAnimation
{
	[SerializeField]
	private MobCrowdAvatarAnimation crowd_1;			//キャラ01のハコ
	[SerializeField]
	private MobCrowdAvatarAnimation crowd_2;			//キャラ02のハコ
	[SerializeField]
	private GameObject _collection;						//遺跡
	[SerializeField]
	private GameObject _dojo;							//道場
	[SerializeField]
	private GameObject _gacha;							//ガチャ
	[SerializeField]
	private GameObject _shop;							//商店
	
	[SerializeField]
	private GameObject _onomatopeCollection;			//遺跡用擬音言葉
	[SerializeField]
	private GameObject _onomatopeDojo;					//道場用擬音言葉
	[SerializeField]
	private GameObject _onomatopeGacha_01;				//ガチャ用擬音言葉上
	[SerializeField]
	private GameObject _onomatopeGacha_02;				//ガチャ用擬音言葉中
	[SerializeField]
	private GameObject _onomatopeShop_01;				//商店用擬音言葉上
	[SerializeField]
	private GameObject _onomatopeShop_02;				//商店用擬音言葉中

	private UIWidget[] _widgets;
	private OnBaseGameAnimationComplete _callback;
		
	public override void Awake()
	{
		base.Awake();
	}

	//何も切り替えないデフォルト待機_01
	void Stand()
	{
		// Front-facing clips always target crowd_1. Each call looks the clip name up on that
		// avatar's Animation component.
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownStay");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//歩く １
	void Walk_01()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownWalk_01");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//歩く ２
	void Walk_02()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownWalk_02");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//走る １
	void Run_01()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownRun_01");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//走る ２
	void Run_02()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownRun_02");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}
	
	//走る ３
	void Run_03()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownRun_03");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//談話
	void Talk()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownTalk");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//你好
	void Hello()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownHello");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//高興跳
	void HappyJump()
	{
		if(crowd_1.avatar != null)
		{
			crowd_1.avatar.GetComponent<Animation>().Play("TownHappyJump");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//待機背面
	void StayBack()
	{
		// Back-facing clips target only crowd_2, so the front and back actors can animate
		// independently.
		if(crowd_2.avatar != null)
		{
			crowd_2.avatar.GetComponent<Animation>().Play("Stay_Back");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//背面歩く
	void WalkBack()
	{
		if(crowd_2.avatar != null)
		{
			crowd_2.avatar.GetComponent<Animation>().Play("Walk_Back");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//背面跑步
	void RunBack()
	{
		if(crowd_2.avatar != null)
		{
			crowd_2.avatar.GetComponent<Animation>().Play("Run_Back");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//背面聊天
	void Talk_02()
	{
		if(crowd_2.avatar != null)
		{
			crowd_2.avatar.GetComponent<Animation>().Play("Talk");
		}
		else
		{
			Debug.Log("尚未生成AVATAR呦");
		}
	}

	//Depthプラス
	void Depth_plus50()
	{
		if(crowd_1 != null)
		{
			// Depth shifts stack on the current value and affect only crowd_1: from 0,
			// Depth_plus50 then Depth_minus100 leaves -50.
			crowd_1.depth = crowd_1.depth + 50;
		}
	}

	void Depth_plus100()
	{
		if(crowd_1 != null)
		{
			crowd_1.depth = crowd_1.depth + 100;
		}
	}

	//Depthマイナス
	void Depth_minus50()
	{
		if(crowd_1 != null)
		{
			crowd_1.depth = crowd_1.depth - 50;
		}
	}

	void Depth_minus100()
	{
		if(crowd_1 != null)
		{
			crowd_1.depth = crowd_1.depth - 100;
		}
	}


	//前方ボタンのDisable/Active
	void FrontDisable()
	{
		if(crowd_1 != null)
		{
			// Deactivating the crowd object hides it along with its children, and Unity stops the
			// coroutines on that object's components. FrontAble turns it back on.
			crowd_1.gameObject.SetActive(false);
		}
	}

	void FrontAble()
	{
		if(crowd_1 != null)
		{
			crowd_1.gameObject.SetActive(true);
		}
	}

	//後方突進のDisable/Active
	void BackDisable()
	{
		if(crowd_2 != null)
		{
			crowd_2.gameObject.SetActive(false);
		}
	}

	void BackAble()
	{
		if(crowd_2 != null)
		{
			crowd_2.gameObject.SetActive(true);
		}
	}

	//遺跡Collection

	void CollectionAnable()
	{
		if(_collection != null)
		{
			// Only the collection has a show, play and hide cycle here: this method activates it,
			// then CollectionPlay and CollectionDisable below play it and hide it.
			_collection.SetActive(true);
		}
		else
		{
			Debug.LogWarning("無法參閱Collection");
		}
	}

	void CollectionPlay()
	{
		if(_collection != null)
		{
			// Play() without a clip name plays the component's default clip.
			_collection.GetComponent<Animation>().Play();
		}
		else
		{
			Debug.LogWarning("無法參閱Collection");
		}
	}

	void CollectionDisable()
	{
		if(_collection != null)
		{
			_collection.SetActive(false);
		}
		else
		{
			Debug.LogWarning("無法參閱Collection");
		}
	}

	//道場Dojo

	void DojoPlay()
	{
		if(_dojo != null)
		{
			// Dojo, gacha and shop have only a play method, so their active state stays as it was
			// set elsewhere. An inactive object will not show its animation.
			_dojo.GetComponent<Animation>().Play();
		}
		else
		{
			Debug.LogWarning("無法參閱Dojo");
		}
	}

	//ガチャGacha

	void GachaPlay()
	{
		if(_gacha != null)
		{
			_gacha.GetComponent<Animation>().Play();
		}
		else
		{
			Debug.LogWarning("無法參閱Gacha");
		}
	}

	//商店Shop

	void ShopPlay()
	{
		if(_shop != null)
		{
			_shop.GetComponent<Animation>().Play();
		}
		else
		{
			Debug.LogWarning("無法參閱Shop");
		}
	}

	//擬音詞を再生
	void CollectionOnomatopePlay()
	{
		// There is no null check here: an unassigned field, or an object without an Animation
		// component, throws.
		_onomatopeCollection.GetComponent<Animation>().Play();
	}


	void DojoOnomatopePlay()
	{
		_onomatopeDojo.GetComponent<Animation>().Play();
	}

	void GachaOnomatope_01Play()
	{
		_onomatopeGacha_01.GetComponent<Animation>().Play();
	}

	void GachaOnomatope_02Play()
	{
		_onomatopeGacha_02.GetComponent<Animation>().Play();
	}

	void ShopOnomatope_01Play()
	{
		_onomatopeShop_01.GetComponent<Animation>().Play();
	}

	void ShopOnomatope_02Play()
	{
		_onomatopeShop_02.GetComponent<Animation>().Play();
	}

	//非表示にする
	void CollectionOnomatopeEnable()
	{
		// Despite the Enable suffix, this group hides each onomatopoeia with SetActive(false); the
		// Able group below shows it again.
		_onomatopeCollection.SetActive(false);
	}

	void DojoOnomatopeEnable()
	{
		_onomatopeDojo.SetActive(false);
	}

	void GachaOnomatope_01Enable()
	{
		_onomatopeGacha_01.SetActive(false);
	}

	void GachaOnomatope_02Enable()
	{
		_onomatopeGacha_02.SetActive(false);
	}

	void ShopOnomatope_01Enable()
	{
		_onomatopeShop_01.SetActive(false);
	}

	void ShopOnomatope_02Enable()
	{
		_onomatopeShop_02.SetActive(false);
	}

	//表示
	void CollectionOnomatopeAble()
	{
		_onomatopeCollection.SetActive(true);
	}

	void DojoOnomatopeAble()
	{
		_onomatopeDojo.SetActive(true);
	}

	void GachaOnomatope_01Able()
	{
		_onomatopeGacha_01.SetActive(true);
	}

	void GachaOnomatope_02Able()
	{
		_onomatopeGacha_02.SetActive(true);
	}

	void ShopOnomatope_01Able()
	{
		_onomatopeShop_01.SetActive(true);
	}

	void ShopOnomatope_02Able()
	{
		_onomatopeShop_02.SetActive(true);
	}

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		// Same flow as the single-crowd controller: base Play runs, the callback is kept, and
		// CoPlayAnimation runs with it as a coroutine.
		base.Play(callback,args);
		
		_callback = callback;
		
		StartCoroutine( CoPlayAnimation( _callback ,"MobCharaAnimationController" ) );
		
		Debug.Log("Play");
	}
}
