/*
 * Shatters a meteor into pieces. Setup gives every part a randomly chosen sprite from the given
 * atlas, named after the meteor's sub-type in or out of fever. Play activates each piece at a
 * random offset with a random Broken clip, staggering them by 0.01 s, and then spins the sprites
 * to random angles. Reset hides the pieces.
 */
using System.Collections;
using UnityEngine;

public class MeteorEffectBroken : MeteorEffectBase
{
	[SerializeField] private Animation[] _brokens;
	[SerializeField] private Transform[] _sprites;
	[SerializeField] private UISprite[] _brokenParts;


	public override void Setup(UIAtlas atlas, Obtero.Models.Data.MeteorBrickData meteorData, bool isInFever)
	{
		base.Setup(atlas, meteorData, isInFever);
		foreach (var part in _brokenParts)
		{
			part.atlas = atlas;
			// The integer Random.Range excludes its upper bound, so the suffix is 1, 2 or 3.
			part.spriteName = meteorData.GetMeteorSubType(isInFever).ToString().ToLower() + "_drop_bp_" + UnityEngine.Random.Range(1, 4);
			part.MakePixelPerfect();
		}
	}

	public override Coroutine Play()
	{
		base.Play();
		return StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		foreach (var anim in _brokens)
		{
			anim.gameObject.SetActive(true);
			// Offsets run from -50 to 49 on x and from -30 to 29 on y.
			anim.transform.localPosition = new Vector3(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(-30, 30));
			// Picks a clip from Broken1 to Broken5.
			anim.Play("Broken" + UnityEngine.Random.Range(1, 6));
			yield return new WaitForSeconds(0.01f);
		}
		foreach (var sprite in _sprites)
		{
			sprite.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0, 360)));
		}
	}

	public override void Reset()
	{
		base.Reset();
		foreach (var anim in _brokens)
		{
			anim.gameObject.SetActive(false);
		}
	}
}
