/*
 * A shield whose child widgets can all be recoloured through colors. Their original colours are
 * recorded by instance id on first init. When a hide finishes with the counter at zero and not
 * persisting, those colours are restored before the caller's callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShieldColor : Shield {

	public Color colors {
		set {
			if(ogiColors == null) {
				Init();
			}

			for(int i=0;i<widgets.Length; ++i) {
				UIWidget widget = widgets[i];
				widget.color = value;
			}
		}
	}

	public override void Awake()
	{
		base.Awake();

		if(ogiColors == null) {
			Init();
		}
	}

	private void Init()
	{
		if(widgets == null) {
			widgets = GetComponentsInChildren<UIWidget>(true);
		}

		// Keys are widget instance ids, so a restore matches each widget to its own recorded
		// colour.
		ogiColors = new Dictionary<int, Color>();
		if(widgets != null) {
			for(int i=0; i<widgets.Length; ++i) {
				UIWidget widget = widgets[i];
				if(widget != null) {
					ogiColors.Add(widget.GetInstanceID(), widget.color);
				}
			}
		}
	}

	public override void Hide(Action onComplete)
	{
		// Callbacks accumulate, and every callback queued so far runs and is cleared together when
		// the first OnHideCompleted fires.
		onHideComplete += onComplete;
		base.Hide(OnHideCompleted);
	}

	private void OnHideCompleted()
	{
		// Persisting or still-counted displays keep the custom colour.
		if(displayCounter == 0 && !isPersisting) {
            RestoreColors();                
		}

		if(onHideComplete != null) {
			onHideComplete();
			onHideComplete = null;
		}
	}

	public void RestoreColors()
	{
		if (widgets != null) {
			for (int i = 0; i < widgets.Length; ++i) {
				UIWidget widget = widgets[i];
				if (widget != null && ogiColors.ContainsKey(widget.GetInstanceID())) {
					widget.color = ogiColors[widget.GetInstanceID()];
				}
			}
		}
	}

	private Dictionary<int, Color> ogiColors;
	private Action onHideComplete;
}
