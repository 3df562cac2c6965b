using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Assets;
using Obtero;
using Obtero.Assets;

/// <summary>
/// Base of every scene's root component, driven by SceneManager: once the root is active and
/// Init has run (isInitialized), SceneManager calls InitWithParam with the scene parameter, then
/// InitAsync, and StartScene when every scene of the load has finished InitAsync. Remove hides
/// the scene, or unloads it when the main scene changes unless cacheType keeps it.
/// The root is also the asset loading context of its scene: what it loads is released when the
/// scene is destroyed.
/// </summary>
public class SceneRootBase : Beltelio.Scene.BaseScript, IContext
{
	/// <summary>Whether a scene stays loaded while another main scene is shown.</summary>
	public enum CacheType
	{
		/// <summary>Unloaded when the main scene changes to another.</summary>
		None,
		/// <summary>Kept loaded (hidden) across main scene changes.</summary>
		Always,
	}

	/// <summary>The global navigation a scene shows (CommonScene.SetupNavi).</summary>
	public enum NaviType
	{
		/// <summary>The default: a tab scene shows the tabs, any other keeps the navigation as it is (CommonScene.SetupNavi).</summary>
		None,
		/// <summary>The navigation area without tabs or back button.</summary>
		Empty,
		/// <summary>The navigation tabs.</summary>
		Navi,
		/// <summary>The navigation tabs and the back button.</summary>
		NaviWithBack,
		/// <summary>The navigation tabs at the bottom, without back button.</summary>
		Bottom,
		/// <summary>The back button.</summary>
		Back,
		/// <summary>Only the back button.</summary>
		OnlyBack,
		/// <summary>No navigation, only the back button (gold).</summary>
		NoneBackGold,
	}

	/// <summary>How CommonScene shows a scene's title.</summary>
	public enum HeaderType
	{
		Title,
		TitleWithBackground,
	}

	/// <summary>The navigation tab selected for a scene.</summary>
	public enum NaviTab
	{
		None,
		MyPage,
		Town,
		Practice,
	}

	public CacheType cacheType = CacheType.None;

	/// <summary>Start StartScene again when the scene is already active and is loaded again.</summary>
	public bool alwaysCallStartScene;

	private IContext _context;

	/// <summary>Init has run since the scene was last activated.</summary>
	public bool isInitialized { get; private set; }

	/// <summary>The main scene history is cleared when this scene becomes the main scene.</summary>
	public virtual bool clearHistory
	{
		get { return false; }
	}

	/// <summary>Unused resources are cleaned once a load that made this the main scene ends.</summary>
	public virtual bool triggerGC
	{
		get { return false; }
	}

	public override void Init()
	{
		base.Init();
		isInitialized = true;
	}

	public override void Format()
	{
		isInitialized = false;
		base.Format();
	}

	/// <summary>Scenes loaded and started together with this one.</summary>
	public virtual List<Type> GetRelativeScenes()
	{
		return new List<Type>();
	}

	/// <summary>Scenes loaded in the background after this one and kept while it is shown.</summary>
	public virtual List<Type> GetLinkedScenes()
	{
		return new List<Type>();
	}

	/// <summary>Receives the parameter the scene was loaded with, before InitAsync.</summary>
	public virtual void InitWithParam(object sceneParam)
	{
	}

	/// <summary>Prepares the scene; onComplete must be called once it is ready.</summary>
	public virtual void InitAsync(Action onComplete)
	{
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>Called when the scene is shown, after every scene of its load is ready.</summary>
	public virtual void StartScene()
	{
	}

	/// <summary>
	/// Takes the scene away: a change of main scene unloads it unless its cacheType keeps it;
	/// otherwise, and for kept scenes, it is only hidden.
	/// </summary>
	public virtual void Remove(bool isChangeScene = false)
	{
		if (isChangeScene && cacheType != CacheType.Always)
		{
			Singleton<SceneManager>.Instance.DestroyScene(GetType());
		}
		else
		{
			Singleton<SceneManager>.Instance.HideScene(GetType());
		}
	}

	public override void OnDestroy()
	{
		UnloadAssets();
		base.OnDestroy();
	}

	/// <summary>The scene's asset loading context: the scene root itself.</summary>
	public IContext GetContext()
	{
		return this;
	}

	/// <summary>Button parameters for a button showing the given label sprite, as dialogs make them.</summary>
	protected static Button.ButtonParams CreateSpriteButtonParams(string spriteName, SpriteNameUtil.ColorType colorType, Action onClicked = null)
	{
		return DialogBase.CreateSpriteButtonParams(spriteName, colorType, onClicked);
	}

	/// <summary>Opens the application's page in the store.</summary>
	protected void OpenApplicationStore()
	{
		Application.OpenURL(Config.STORE_URL);
	}

	#region IContext

	private IContext context
	{
		get
		{
			// A context is done once its assets are unloaded, so a new one is made for later loads.
			if (_context == null)
			{
				_context = ObteroAssetBundleProxy.GetContext();
			}
			return _context;
		}
	}

	public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName) where TAsset : UnityEngine.Object
	{
		return context.BeginLoad<TAsset>(assetBundleName, assetName);
	}

	public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, Beltelio.CancellationToken cancellationToken) where TAsset : UnityEngine.Object
	{
		return context.BeginLoad<TAsset>(assetBundleName, assetName, cancellationToken);
	}

	public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options) where TAsset : UnityEngine.Object
	{
		return context.BeginLoad<TAsset>(assetBundleName, assetName, options);
	}

	public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options, Beltelio.CancellationToken cancellationToken) where TAsset : UnityEngine.Object
	{
		return context.BeginLoad<TAsset>(assetBundleName, assetName, options, cancellationToken);
	}

	/// <summary>Releases every asset the scene has loaded.</summary>
	public void UnloadAssets()
	{
		if (_context != null)
		{
			_context.UnloadAssets();
			_context = null;
		}
	}

	public void Dispose()
	{
		UnloadAssets();
	}

	#endregion
}
