/*
 * Shows speed banners: SpeedUp replays the speed-up sprite with lines on every call, while
 * SpeedMax shows the max sprite without lines only once until ResetSpeedMax clears the flag.
 */
using UnityEngine;

public class CyclingSpeedUpAnimation : MonoBehaviour
{
	[SerializeField] private Animation _animation;
	[SerializeField] private SpriteRenderer _spriteRenderer;
	[SerializeField] private Sprite _speedUp;
	[SerializeField] private Sprite _speedMax;
	[SerializeField] private GameObject _lineRoot;

	private bool _isSpeedMax = false;

	public void SpeedUp()
	{
		_spriteRenderer.sprite = _speedUp;
		_lineRoot.SetActive( true );
		_animation.gameObject.SetActive( true );
		_animation.Play();
	}

	public void SpeedMax()
	{
		if ( !_isSpeedMax )
		{
			_spriteRenderer.sprite = _speedMax;
			_lineRoot.SetActive( false );
			_animation.gameObject.SetActive( true );

			_animation.Play();
		}

		_isSpeedMax = true;
	}

	public void ResetSpeedMax()
	{
		_isSpeedMax = false;
	}
}
