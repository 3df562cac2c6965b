/*
 * Scrolls a UITexture's image by advancing a UV offset each frame at movexToSecond and
 * moveyToSecond pixels per second. It sets the UV scale so the image repeats to fill the widget.
 * It writes uvRect when the UITexture has a main texture. Otherwise it writes the material's
 * offset and scale, and those of the draw call's dynamic material when that exists.
 */
using UnityEngine;

/// <summary>
/// テクスチャを一定方向にスクロールさせ、ループして敷き詰める
/// ※UITextureには敷き詰められる大きめの画像が設定されているとする
/// </summary>
[ExecuteInEditMode]
public class UITextureTileLoop : MonoBehaviour {
	
	public float movexToSecond;
	public float moveyToSecond;
	
	private float _currentOffsetX;
	private float _currentOffsetY;
	private UITexture _uitexture;
	
	/// <summary>
	/// UITextureのキャッシュ
	/// </summary>
	private UITexture uitexture {
		get {
			if (_uitexture == null) {
				_uitexture = gameObject.GetComponent<UITexture>();
			}
			return _uitexture;
		}
	}
	
	void Start() {
		// Without a main texture the uvRect is reset once to the full image.
		if (uitexture.mainTexture == null) {
			uitexture.uvRect = new Rect(0, 0, 1, 1);
		}
	}
	
	void Update() {
		// なぜか、材質切り替えのときはmaterial.maintexを読むと取れたり取れなかったり
		Texture texture = uitexture.mainTexture;
		if (texture == null && uitexture.material != null) {
			texture = uitexture.material.mainTexture;
		}
		// テクスチャを取得できなければ、ループ処理しない
		if (texture == null) {
			return;
		}
		// 移動したサイズ分だけ進める　0-1にループする
		this._currentOffsetX = (this._currentOffsetX + this.movexToSecond / texture.width * Time.deltaTime) % 1f;
		this._currentOffsetY = (this._currentOffsetY + this.moveyToSecond / texture.height * Time.deltaTime) % 1f;
		// テクスチャのサイズを、敷き詰めたい範囲に何個分必要か
		float widthCount = (float)uitexture.width / (float)texture.width;
		float heightCount = (float)uitexture.height / (float)texture.height;

		if (uitexture.mainTexture != null) {
			uitexture.uvRect = new Rect(_currentOffsetX, _currentOffsetY, widthCount, heightCount);
		}
		else {
			Vector2 offset = new Vector2(_currentOffsetX, _currentOffsetY);
			Vector2 scale = new Vector2(widthCount, heightCount);
			
			uitexture.material.mainTextureOffset = offset;
			uitexture.material.mainTextureScale = scale;
			if (uitexture.drawCall != null && uitexture.drawCall.dynamicMaterial != null) {
				uitexture.drawCall.dynamicMaterial.mainTextureOffset = offset;
				uitexture.drawCall.dynamicMaterial.mainTextureScale = scale;
			}
		}
	}
}
