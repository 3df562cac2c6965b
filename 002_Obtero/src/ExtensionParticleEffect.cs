/*
 * Builds a pool of 70 particle items in Awake, each placed at the center with a random size and
 * rotation. Play releases them one by one in a single pass, each with a randomly chosen animation
 * clip.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;
using Object = UnityEngine.Object;

public class ExtensionParticleEffect : BaseScript
{

	[SerializeField] private ExtensionParticleEffectItem _prefab;
	[SerializeField] private int _depth;
	
	private List<ExtensionParticleEffectItem> _items;
	private Tweener _tweener;
	private int _amount = 70;

	public override void Awake()
	{	
		base.Awake();

		_items = new List<ExtensionParticleEffectItem>();

		for(int i = 0; i < _amount; i++)
		{
			var e = ObjectUtil.CloneGameObject<ExtensionParticleEffectItem>(_prefab);
			e.transform.parent =  transform;
			e.transform.localPosition = Vector3.zero;
			// Scale is between 1 and 1.5. Rotation is a whole degree from 0 to 359, since the int
			// overload excludes 360.
			e.transform.localScale = Vector3.one * Random.Range(1f, 1.5f);
			e.transform.localRotation = Quaternion.Euler(new Vector3( 0f, 0f, Random.Range(0, 360)));
			e.depth = _depth;
			e.gameObject.SetActive(false);
			_items.Add(e);
		}	
	}

	public void Play()
	{
		StartCoroutine(CoPlayAnimation());
	}
	
	private IEnumerator CoPlayAnimation()
	{
		var particleCount = 0;

		foreach(var item in _items)
		{
			particleCount++;

			// Speed grows by 0.05 per particle and is capped at 1.3: the first particle gets 1.05,
			// the sixth and later get 1.3.
			var animationSpeed = 1.0f + particleCount * 0.05f;
			animationSpeed = animationSpeed < 1.3f ? animationSpeed : 1.3f;

			item.gameObject.SetActive(true);

			item.color = ColorUtil.RGBAToColor(255, 191, 55, 0);

			// The value runs 0 to 29. 0 to 2 picks clip 1 (3 in 30), 3 to 4 picks clip 2, 5 picks
			// clip 3, and the other 24 in 30 get the plain clip.
			var randomNum = Random.Range(0, 30);

			if(randomNum < 3)
			{
				item.GetComponent<Animation>()["ExtensionParticlePerspectiveEffectItem1"].speed = animationSpeed;
				item.GetComponent<Animation>().Play("ExtensionParticlePerspectiveEffectItem1");
				item.ChangeColor(Color.white, 0.2f);
			}
			else if(randomNum < 5)
			{
				item.GetComponent<Animation>()["ExtensionParticlePerspectiveEffectItem2"].speed = animationSpeed;
				item.GetComponent<Animation>().Play("ExtensionParticlePerspectiveEffectItem2");
				item.ChangeColor(Color.white, 0.2f);
			}
			else if(randomNum < 6)
			{
				item.GetComponent<Animation>()["ExtensionParticlePerspectiveEffectItem3"].speed = animationSpeed;
				item.GetComponent<Animation>().Play("ExtensionParticlePerspectiveEffectItem3");
				item.ChangeColor(Color.white, 0.1f);
			}
			else
			{
				item.GetComponent<Animation>()["ExtensionParticleEffectItem"].speed = animationSpeed;
				item.GetComponent<Animation>().Play("ExtensionParticleEffectItem");
				item.ChangeColor(Color.white, 0.3f);
			}

			var baseNumber = 0.1f;
			var limit = 10;
			
			var currentNum = particleCount < limit ? particleCount : limit;
			// Integer division gives 18 degrees per step, and the wait is 0.1 × (cos + 1).
			// Particle 1 waits about 0.195 s and particle 5 waits 0.1 s. From particle 10 on the
			// wait is zero, so releases speed up.
			var degree = 180 / limit * currentNum;
			var radian = degree * Mathf.PI / 180;
			var WaitTime = baseNumber * (Mathf.Cos(radian) + 1);

			yield return new WaitForSeconds(WaitTime);
		}
	}

	private void ItemAnimationPlay(ExtensionParticleEffectItem item, float speed)
	{
		item.gameObject.SetActive(true);
		item.GetComponent<Animation>()["ExtensionParticleEffectItem"].speed = speed;
		item.GetComponent<Animation>().Play();
	}
}
