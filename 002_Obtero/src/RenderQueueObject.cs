/*
 * Exposes one NGUI widget's depth and, on Awake, points the render queue adjuster at that widget
 * when both are assigned.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
public class RenderQueueObject : BaseScript
{
	[SerializeField]
	protected UIWidget _targetWidget;
	
	[SerializeField]
	protected RenderQueueAdjuster _renderQueueAdjuster;
	
	public override void Awake()
	{
		base.Awake();
		
		if (_renderQueueAdjuster != null && _targetWidget != null)
		{
			_renderQueueAdjuster.targetWidget = _targetWidget;
		}
	}
	
	public int depth
	{
		get
		{
			return _targetWidget.depth;
		}
		set
		{
			_targetWidget.depth = value;
		}
	}
}
