/*
 * A stage object that damages the rider by the ratio given to Setup when touched, and plays its
 * animation once through Run, passing itself to the Setup callback when the clip stops playing.
 */
using UnityEngine;
using System.Collections;

public class CyclingRunawayBike : CyclingObject
{
    public delegate void CompleteDelegate(CyclingRunawayBike bike);
    [SerializeField]
    private Animation _animation;

    private CompleteDelegate _onComplete = null;
    private float ratio=0f;

    public void Setup(CyclingController controller, float ratio, CompleteDelegate onComplete)
    {
        _controller = controller;
        _onComplete = onComplete;
        this.ratio=ratio;
    }

    public override void OnTouch(CyclingPlayer playerAvatar)
    {
        Debug.Log("CyclingRunawayBike: " + gameObject.name);
        playerAvatar.GetDamage(ratio);
    }

    /// <summary>
    /// Freezes the clip by setting its speed to zero; Resume sets it back to 1.
    /// </summary>
    public void Pause()
    {
        _animation["RunawayBikeAnimation"].speed = 0f;
    }

    public void Resume()
    {
        _animation["RunawayBikeAnimation"].speed = 1f;
    }

	public void Run()
	{
		StartCoroutine ("CoRun");
	}

	IEnumerator CoRun()
	{
		_animation.Play ();
		while (_animation.isPlaying)
		{
			yield return 0;
		}
        if (_onComplete != null)
        {
            _onComplete(this);
        }
	}

	/// <summary>
	/// Stopping CoRun and dropping the callback before the base Format means a formatted bike never
	/// reports completion.
	/// </summary>
	public override void Format ()
	{
		StopCoroutine ("CoRun");
		_onComplete = null;
		base.Format ();
	}
}
