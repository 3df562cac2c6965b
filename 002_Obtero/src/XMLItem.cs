/*
 * Each row is configured by its owner: SetClickParam stores a handler and a value, and AddButton
 * points the Button's onClicked at OnClickItem. OnClickItem reads the handler and value only at
 * tap time, so the two calls work in either order. ImageLoad fetches a texture from
 * Obtero.Config.CDN_URL plus the given path in a coroutine, then sizes, places and shows it before
 * calling back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;

/// <summary>
/// One row of content: a text label, an image, or a cloned prefab, plus an optional button that
/// passes its stored value on tap.
/// </summary>
// The item prefab carried the UIDragScrollView that drags its scroll view.
[RequireComponent(typeof(UIDragScrollView))]
public class XMLItem : MonoBehaviour {

	public delegate void OnClicked(object val);
	
	[SerializeField] public UITexture image;
	[SerializeField] public UILabel label;
	[SerializeField] public GameObject prefab;

	/// <summary>
	/// Copied into a new Material for each loaded image, so rows never share one material instance.
	/// </summary>
	[SerializeField] private Material _sourceMaterial;

	private object _value;
	private OnClicked _onClicked;

	public void SetClickParam(OnClicked onClicked, object value)
	{
		_onClicked = onClicked;
		_value = value;
	}
	/// <summary>
	/// Reuses an existing Button or TapEffect; passing false only skips adding TapEffect.
	/// </summary>
	public void AddButton(bool tapEffect = true)
	{
		var btn = this.gameObject.GetComponent<Button>();
		if(btn == null)
		{
			btn = this.gameObject.AddComponent<Button>();
		}
		var tap = this.gameObject.GetComponent<TapEffect>();
		if(tap == null && tapEffect)
		{
			this.gameObject.AddComponent<TapEffect>();
		}
		btn.onClicked = OnClickItem;
	}
	/// <summary>
	/// Each call adds another DynamicCollider, each set to run only once.
	/// </summary>
	public void ReScaleCollider()
	{
		var dynaCollider = this.gameObject.AddComponent<DynamicCollider>();
		dynaCollider.runOnlyOnce = true;
	}
	public void ImageLoad(string url, int labelWidth, Action callback)
	{
		StartCoroutine(Load(url,labelWidth, callback));
	}

	private IEnumerator Load(string url, int labelWidth, Action callback)
	{
		WWW www = new WWW(Obtero.Config.CDN_URL + url);
		yield return www;
		this.image.material = new Material(this._sourceMaterial);
		this.image.mainTexture = www.texture;
		image.transform.localScale = new Vector3(this.image.mainTexture.width, this.image.mainTexture.height, 1);
		// With no usable panel width, the image is centred on its own width, so a 400-wide texture
		// gives x 200.
		int positionX = labelWidth / 2;
		if(positionX <= 0)
		{
			positionX = this.image.mainTexture.width / 2;
		}
		image.transform.localPosition = new Vector3(positionX, this.image.mainTexture.height / 2, image.transform.localPosition.z);
		image.MakePixelPerfect();
		image.depth = 1;
		if(callback != null) callback();
	}

	private void OnClickItem()
	{
		if(_onClicked != null)
		{
			_onClicked(_value);
		}
	}
}
