using UnityEngine;
using System.Collections;

public class TutorialMovieController : Beltelio.Scene.BaseScript
{
	public delegate void LoadCompleteDelegate();

	[SerializeField] MediaPlayerCtrl _mediPlayerCtrl = null;

	public void Load(LoadCompleteDelegate onComplete)
	{
		StartCoroutine(CoLoad(onComplete));
	}

	public IEnumerator CoLoad(LoadCompleteDelegate onComplete)
	{
		// The movie is expected to be in the temporary cache path before loading starts.
		string movieFileData = "file://" + Application.temporaryCachePath + "/tutorial.mp4";
		
	 _mediPlayerCtrl.Load(movieFileData);


	MediaPlayerCtrl.MEDIAPLAYER_STATE state = _mediPlayerCtrl.GetCurrentState();
	
	// Polls every frame while the player reports NOT_READY, then calls onComplete once it is ready
	// or has reported ERROR.
	while(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
	{
	yield return null;
	
	state = _mediPlayerCtrl.GetCurrentState();
}


if (onComplete != null)
{
	onComplete();
}

			}

	public void StartMovie()
	{
		if (_mediPlayerCtrl != null)
		{
		
_mediPlayerCtrl.Play();
	}
}
}
