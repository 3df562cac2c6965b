/*
 * Pager dot: SetActive swaps between two sprites and resizes the dot to the chosen sprite's native
 * size.
 */
using UnityEngine;

public class AddPlayerPagerBall : MonoBehaviour 
{
	[SerializeField] private UISprite			_ball;

	public void SetActive(bool value)
	{
		_ball.spriteName = value ? onSpriteName : offSpriteName;
		_ball.MakePixelPerfect();
	}

	private static readonly string		onSpriteName = "pager_ball_yellow";
	private static readonly string		offSpriteName = "pager_ball_empty";
}
