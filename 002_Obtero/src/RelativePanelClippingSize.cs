/*
 * Sets a UIPanel's clip size to match the size of a target's widgets, measured relative to this
 * transform. It runs every LateUpdate, in edit mode as well. In play mode, _runOnlyOnce makes it
 * run a single time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RelativePanelClippingSize : MonoBehaviour
{
	[Serializable]
	public class ScaleSetting
	{
		public bool enable;
		public float ratio = 1;
		public float offset = 0;
		public float max;
		public float min = 1;   
	}
	
	[SerializeField]
	UIPanel _panel;
	[SerializeField]
	public Transform _target;
	[SerializeField]
	public ScaleSetting _x;
	[SerializeField]
	public ScaleSetting _y;
	[SerializeField]
	public bool _runOnlyOnce;
	
	/// <summary>
	/// These are reused on every call, with index 0 for x and index 1 for y.
	/// </summary>
	List<float> _targetSize = new List<float>{0,0};
	List<ScaleSetting> _settings = new List<ScaleSetting>{null,null};
	List<float> _newValues = new List<float>{0,0};

	public void CalculateScale()
	{
		if(_target!=null && _panel!=null)
		{
			if(_x.enable || _y.enable)
			{
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds (transform,_target);
				_targetSize [0] = bounds.size.x * transform.localScale.x;
				_targetSize [1] = bounds.size.y * transform.localScale.y;

				_newValues [0] = _panel.clipRange.z;
				_newValues [1] = _panel.clipRange.w;
				_settings [0] = _x;
				_settings [1] = _y;

				for(int i = 0; i < 2; i++)
				{
					if(_settings[i].enable)
					{
						_newValues[i] = _targetSize[i] * _settings[i].ratio + _settings[i].offset;
						// A max of zero or less means there is no upper limit. The min check comes
						// last, so it wins over max.
						if(_settings[i].max > 0 && _newValues[i] > _settings[i].max)
						{
							_newValues[i] = _settings[i].max;
						}
						if(_newValues[i] < _settings[i].min)
						{
							_newValues[i] = _settings[i].min;
						}
					}
				}

				// Adding 0.5 and then casting to int rounds the positive sizes. For example, a
				// target 100 wide with ratio 1 and offset 10 gives 110.5, which becomes 110.
				_newValues [0] += 0.5f;
				_newValues [1] += 0.5f;

				// The x centre is kept. The y centre becomes minus half the height, which puts the
				// clip's top edge at this transform's origin.
				_panel.clipRange = new Vector4 (_panel.clipRange.x, (int)(-_newValues [1]/2), (int)(_newValues [0]), (int)(_newValues [1]));
				_panel.SetDirty();
			}
		}
	}

	void LateUpdate()
	{
		CalculateScale ();
		
		if(Application.isPlaying && _runOnlyOnce)
		{
			enabled = false;
		}
	}
}
