/*
 * Moves four town objects along one of two scripted route sets, picked at random each cycle. Start
 * hides all four and starts a looping coroutine. Each cycle activates every object, plays its clip
 * for the chosen route set, then waits 35 seconds before picking again.
 */
using UnityEngine;
using System.Collections;

public class TownButtonRandomAnimation : MonoBehaviour {

	[SerializeField]
	private GameObject _collection;
	[SerializeField]
	private GameObject	_dojo;
	[SerializeField]
	private GameObject _gacha;
	[SerializeField]
	private GameObject _shop;

	void Start ()
	{
		AnimationPlay();
	}

	private void AnimationPlay()
	{
		// All four stay hidden until the first route activates them.
		_collection.SetActive(false);
		_dojo.SetActive(false);
		_gacha.SetActive(false);
		_shop.SetActive(false);

		StartCoroutine(coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		while (true)
		{
			yield return null;

			// Integer Range excludes the upper bound, so this gives 0 or 1 with equal chance, and
			// the default case is never reached.
			int randomRoute = Random.Range(0, 2);

			switch (randomRoute)
			{
				// route_01
				case 0:
					{
						// Route one waits one extra frame before starting, which route two does
						// not.
						yield return null;

						_gacha.SetActive(true);
						_gacha.GetComponent<Animation>().Play("Mover_Route_gacha_01");

						_shop.SetActive(true);
						_shop.GetComponent<Animation>().Play("Mover_Route_shop_01");

						_collection.SetActive(true);
						_collection.GetComponent<Animation>().Play("Mover_Route_collection_02");

						_dojo.SetActive(true);
						_dojo.GetComponent<Animation>().Play("Mover_Route_dojo_01");

						// Holds the chosen routes for a fixed 35 seconds before the next pick. The
						// objects stay active from one cycle to the next.
						yield return new WaitForSeconds(35.0f);
						break;
					}

				// route_02
				case 1:
					{
						_shop.SetActive(true);
						_shop.GetComponent<Animation>().Play("Mover_Route_shop_02");

						_gacha.SetActive(true);
						_gacha.GetComponent<Animation>().Play("Mover_Route_gacha_02");

						_dojo.SetActive(true);
						_dojo.GetComponent<Animation>().Play("Mover_Route_dojo_02");

						_collection.SetActive(true);
						_collection.GetComponent<Animation>().Play("Mover_Route_collection_01");

						yield return new WaitForSeconds(35.0f);
						break;
					}

				default:
					break;
			}
		}
	}
}
