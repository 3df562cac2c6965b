/*
 * Exposes a write-only depth that sets the attached sprite's draw depth.
 */
using UnityEngine;

public class ParticleObject : MonoBehaviour
{
	[HideInInspector]
	public int depth
	{
		set
		{
			this.sprite.depth = value;
		}
	}

	[SerializeField]
	private UISprite sprite;
}
