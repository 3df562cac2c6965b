using Beltelio;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// Base footer view whose SlideIn and SlideOut invoke the callback immediately; subclasses can
/// override them to animate first.
/// </summary>
public class DTFooterViewBase : BaseScript
{
	/// <summary>The part the scene file held where the blank one stands: a prefab of its type, in this view.</summary>
	protected T Held<T>(T blank) where T : Component
	{
		DestroyImmediate(blank.gameObject);
		return Instantiate(Resources.Load<T>(typeof(T).Name), transform);
	}

	public delegate void DTFooterViewSetupCallback();

	protected DTFooter _dtFooter;

	public virtual void Initialize(DTFooter dtFooter)
	{
		this._dtFooter = dtFooter;
	}

	public virtual void SlideIn(DTFooterViewBase.DTFooterViewSetupCallback callback)
	{
		if (callback != null)
		{
			callback();
		}
	}

	public virtual void SlideOut(DTFooterViewBase.DTFooterViewSetupCallback callback)
	{
		if (callback != null)
		{
			callback();
		}
	}
}
