/*
 * Receives hits from a Shooter: each hit shakes the object, and every second hit plays a pooled
 * SparkEffect under sparkRoot. That spark goes back to the pool on the next hit or on Complete.
 * targetPoint gives the world position the bullets fly to, picked on the attached UIWidget by
 * targetPivot. Setup must run before Hit, Complete or RemovePooling, since it creates the spark
 * list and registers the SparkEffect pool.
 */
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

[ExecuteInEditMode]
public class ShooterTarget : MotionObject
{
	[SerializeField]
	private SparkEffect spark;

	[SerializeField]
	private int sparkDepth;

	[SerializeField]
	private Transform sparkRoot;

	[SerializeField]
	private GameObject target;

	[SerializeField]
	private UIWidget.Pivot targetPivot;

	private List<SparkEffect> playingSparks;

	private bool isEffect = true;

	public Vector3 targetPoint
	{
		get
		{
			return this.GetTargetPosition();
		}
	}

	public override void Setup()
	{
		base.Setup();

		if(this.sparkRoot == null)
		{
			this.sparkRoot = base.transform;
		}

		this.isEffect = true;
		this.playingSparks = new List<SparkEffect>();

		// The pool is keyed by type, so only the first setup registers it, with four instances and
		// the Add shortage behaviour.
		if(!Singleton<PoolingManager>.Instance.IsPooling<SparkEffect>())
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject<SparkEffect>(this.spark, 4, PoolingManager.ShortageBehaviour.Add, false);
		}
	}

	private Vector3 GetTargetPosition()
	{
		// Without a UIWidget the offset stays zero and the result is the object's own world
		// position.
		UIWidget thisWidget = base.GetComponent<UIWidget>();

		Vector3 localOffset = Vector3.zero;
		if(thisWidget != null)
		{
			Vector3 scaledSize = new Vector3(base.transform.localScale.x * (float)thisWidget.width, base.transform.localScale.y * (float)thisWidget.height, base.transform.localScale.z);

			// First comes the offset from the widget centre to the chosen pivot, with sizes scaled
			// by localScale. For example, width 100, height 40, scale 1 and targetPivot TopRight
			// give (50, 20, 1).
			switch(this.targetPivot)
			{
				case UIWidget.Pivot.Bottom:
					localOffset = new Vector3(0f, -scaledSize.y / 2f, scaledSize.z);
					break;
				case UIWidget.Pivot.BottomLeft:
					localOffset = new Vector3(-scaledSize.x / 2f, -scaledSize.y / 2f, scaledSize.z);
					break;
				case UIWidget.Pivot.BottomRight:
					localOffset = new Vector3(scaledSize.x / 2f, -scaledSize.y / 2f, scaledSize.z);
					break;
				case UIWidget.Pivot.Top:
					localOffset = new Vector3(0f, scaledSize.y / 2f, scaledSize.z);
					break;
				case UIWidget.Pivot.TopLeft:
					localOffset = new Vector3(-scaledSize.x / 2f, scaledSize.y / 2f, scaledSize.z);
					break;
				case UIWidget.Pivot.TopRight:
					localOffset = new Vector3(scaledSize.x / 2f, scaledSize.y / 2f, scaledSize.z);
					break;
				case UIWidget.Pivot.Center:
					localOffset = new Vector3(0f, 0f, scaledSize.z);
					break;
				case UIWidget.Pivot.Left:
					localOffset = new Vector3(-scaledSize.x / 2f, 0f, scaledSize.z);
					break;
				case UIWidget.Pivot.Right:
					localOffset = new Vector3(scaledSize.x / 2f, 0f, scaledSize.z);
					break;
			}

			// Then the shift from the widget's own pivot to its centre is added, since the local
			// origin sits on that pivot. With pivot BottomLeft the example becomes (100, 40, 2),
			// and TransformPoint maps it to world space.
			switch(thisWidget.pivot)
			{
				case UIWidget.Pivot.Bottom:
					localOffset = new Vector3(0f, scaledSize.y / 2f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.BottomLeft:
					localOffset = new Vector3(scaledSize.x / 2f, scaledSize.y / 2f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.BottomRight:
					localOffset = new Vector3(-scaledSize.x / 2f, scaledSize.y / 2f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.Top:
					localOffset = new Vector3(0f, -scaledSize.y / 2f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.TopLeft:
					localOffset = new Vector3(scaledSize.x / 2f, -scaledSize.y / 2f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.TopRight:
					localOffset = new Vector3(-scaledSize.x / 2f, -scaledSize.y / 2f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.Center:
					localOffset = new Vector3(0f, 0f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.Left:
					localOffset = new Vector3(scaledSize.x / 2f, 0f, scaledSize.z) + localOffset;
					break;
				case UIWidget.Pivot.Right:
					localOffset = new Vector3(-scaledSize.x / 2f, 0f, scaledSize.z) + localOffset;
					break;
			}
		}

		return base.transform.TransformPoint(localOffset);
	}

	public void Hit()
	{
		this.Shake(5f, null, 0.1f);
		this.ClearSparks();

		// This flag flips on every hit and is true after Setup, so the first hit shows no spark,
		// the second does, and so on. Any earlier spark has already been released above.
		this.isEffect = !this.isEffect;

		if(!this.isEffect)
		{
			return;
		}

		SparkEffect sparkEffect = Singleton<PoolingManager>.Instance.GetPoolingObject<SparkEffect>();
		sparkEffect.transform.parent = this.sparkRoot;
		sparkEffect.transform.localScale = Vector3.one;
		sparkEffect.transform.localPosition = Vector3.zero;
		sparkEffect.Play();
		this.playingSparks.Add(sparkEffect);
	}

	public void Complete()
	{
		this.ClearSparks();
	}

	private void ClearSparks()
	{
		if(this.playingSparks != null && this.playingSparks.Count > 0)
		{
			foreach(SparkEffect current in this.playingSparks)
			{
				Singleton<PoolingManager>.Instance.ReleasePoolingObject(current);
			}
		}

		this.playingSparks.Clear();
	}

	public void RemovePooling()
	{
		// Drops the tracked sparks without releasing them and removes the whole pool for the
		// SparkEffect type.
		this.playingSparks.Clear();
		Singleton<PoolingManager>.Instance.RemovePoolingObject<SparkEffect>();
	}
}
