/*
 * Loops a bird across the view: each pass puts it at x=500 and tweens it linearly to x=-500 over 8
 * seconds, and the next pass is scheduled 10 to 15 seconds after the current one began.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CyclingBird : MonoBehaviour
{
  [SerializeField]
  private Transform _bird;
  private bool _isLoop = false;

  public void Play()
  {
    if( !_isLoop )
    {
      _isLoop = true;
      Show();
    }
  }

  private void Show()
  {
    // Checked again here so that a pass already scheduled by Invoke does nothing once Stop has
    // run.
    if( _isLoop )
    {
      _bird.localPosition = new Vector2( 500f, 0f );

      var param = new TweenParms();
      param.Prop( "localPosition", new Vector3( -500f, 0f, 0f ) );
      param.Ease( EaseType.Linear );
      HOTween.To( _bird, 8f, param );
      Invoke( "Show", Random.Range( 10f, 15f ) );
    }
  }

  public void Stop()
  {
    _isLoop = false;
  }

  public void Hide()
  {
    Stop();
    
    HOTween.Kill( _bird );
    _bird.localPosition = new Vector3( -500f, 0f, 0f );
  }
}
