using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Models.State;
using Obtero.Models.Data;
using Service = Obtero.Service;
using Obtero.Common;
using Config = Obtero.Config;

public class KoshienResultPaperScene : SceneRoot 
{
	[SerializeField] string _loadingSpriteName = null; 
	[SerializeField] string _emptySpriteName   = null;
	[SerializeField] UISprite _dummySprite     = null;
	[SerializeField] UITexture _texture        = null;
	
	private	bool _isShowBackButton = false;
	string		newspaperName = string.Empty;
	
	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		WireTaps("OnClickPaper"); // as the scene file wired
	}

	public override List<Type> GetLinkedScenes()
	{
		List<Type> returns =  base.GetLinkedScenes();
		
		// Adds the archive list and archive scenes to the linked set only when the scene manager
		// currently holds them.
		if( Singleton<SceneManager>.Instance.GetScene<GameArchiveListScene>() != null )	{
			returns.Add(typeof(GameArchiveListScene));			
		}
		if( Singleton<SceneManager>.Instance.GetScene<GameArchiveScene>() != null ) {
			returns.Add(typeof(GameArchiveScene));			
		}
		return returns;
		
	}
	
	protected override CommonScene.NaviType GetNaviType()
	{
		if( _isShowBackButton ) {
			return CommonScene.NaviType.OnlyBack;
		}
		return CommonScene.NaviType.Empty;
	}
	
	public override void OnGlobalNaviBack() 
	{
		// Going back to GameArchiveScene readies a slide to the right first.
		if( Singleton<SceneManager>.Instance.previousMainScene == typeof(GameArchiveScene) )
		{
			SlideObject.Ready( SlideObject.SlideDirection.Right );
		}	
		Singleton<SceneManager>.Instance.BackScene();
	}
	
	public override void InitAsync(Action onComplete)
	{
		
		base.InitAsync(onComplete);
	}
	
	public override void InitWithParam(object sceneParam)
	{
		// Other param types load nothing and leave the sprite and texture as they were.
		if (sceneParam is string) {
			
			newspaperName = (string)sceneParam;
			Set();
			
		}else if( sceneParam is KoshienData )	{

			KoshienData kd = sceneParam as KoshienData;
			newspaperName = kd.newspaperImageName;
			Set();
		}
		base.InitWithParam(sceneParam);
	}

	protected void Set()
	{
		_dummySprite.spriteName	= _loadingSpriteName;
		_dummySprite.MakePixelPerfect();
		_dummySprite.gameObject.SetActive( true );
		
		_texture.mainTexture = null;
		string imageUrl = newspaperName;
		_texture.enabled = false;

		ImageLoad( Config.IMAGE_URL + imageUrl, null);
	}
	
    public Coroutine ImageLoad(string url, System.Action callback)
    {
        return StartCoroutine(Load(url, callback));
    }
    
    IEnumerator Load(string url, System.Action callback)
    {
        WWW www = new WWW(url);
        
		yield return www;
		
		if (www.error != null) {
			
			_dummySprite.spriteName	= _emptySpriteName;
			_dummySprite.MakePixelPerfect();
			_dummySprite.gameObject.SetActive( true );
			
		}else{
			
	        _texture.enabled = true;
	        _dummySprite.gameObject.SetActive( false );
	        _texture.mainTexture = www.texture;
	        // The scale follows the downloaded image's size; e.g. a 512 by 256 image gives a scale
	        // of 512, 256, 1.
	        _texture.transform.localScale = new Vector3(_texture.mainTexture.width, _texture.mainTexture.height, 1);
	        _texture.MakePixelPerfect();
	        _texture.depth = 1;
			
		}

        if (callback != null)
        {
            callback();
        }
    }
	
	public void OnClickPaper()	{
		Debug.Log("OnClickPaper");
		
		// Each tap flips the flag, and SetupGlobalNavi rebuilds the navigation, which GetNaviType
		// turns into OnlyBack or Empty.
		if( _isShowBackButton ) {
			_isShowBackButton = false;
		} else {
			_isShowBackButton = true;	
		}
		
		SetupGlobalNavi();
	}
}
