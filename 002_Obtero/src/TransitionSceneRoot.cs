/*
 * Covers a scene change with a shield and a loading display, then removes both once the scene
 * change finishes or this root is formatted, whichever comes first.
 */
using UnityEngine;
using DG.Tweening;
using Beltelio;

public class TransitionSceneRoot : SceneRoot 
{
	bool _startTransition;

	public override void Init()
	{
		ShieldManager.Instance.DisplayAlphaShield( 1, 0.1f, null ); 
		LoadingManager.Instance.DisplayLoading();

		SceneManager.Instance.AddOnFinishChangeScene( OnFinishChangeScene );
		_startTransition = true;
		
		base.Init();
	}
	
	public override void Format()
	{
		OnFinishChangeScene();
		
		base.Format();
	}

	void	OnFinishChangeScene()
	{
		// The flag makes the cleanup and callback removal run once even when both paths fire.
		if( _startTransition )
		{
			// ローディングを消す
			LoadingManager.Instance.HideLoading();
			
			// シールド解除
			ShieldManager.Instance.HideAlphaShield( 1, null ); 
		
			// イベント解除
			SceneManager.Instance.RemoveOnFinishChangeScene( OnFinishChangeScene );
		}

		_startTransition = false;
	}
}
// class TransitionSceneRoot
