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
	
	// Polls every frame until the player reports NOT_READY or ERROR, then calls onComplete in
	// either case.
	while((state != MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY) && (state != MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR))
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
