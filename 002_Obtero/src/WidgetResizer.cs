/*
 * Fits a UIWidget inside _maxSize while keeping its aspect ratio. Resize first restores the
 * widget's pixel-perfect size, then scales it down with Resizer.ResizeAspect, or up as well when
 * _isStretch is set. It then writes the result back as whole pixels.
 */
using UnityEngine;

[RequireComponent( typeof( UIWidget ) )]
/// <summary>
/// 最大サイズを指定してサイズを自動調整するクラスです。
/// </summary>
public class WidgetResizer : MonoBehaviour {

	[SerializeField] Vector2 _maxSize;
	public Vector2 MaxSize
	{
		get
		{
			return this._maxSize;
		}
		set
		{
			// Setting the maximum applies it right away.
			this._maxSize	= value;
			this.Resize();
		}
	}

	[SerializeField] bool _isStretch = false;

	UIWidget _widget;
	protected UIWidget widget {
		get {
			if( _widget == null ) {
				_widget = GetComponent<UIWidget>();
			}
			
			return _widget;
		}
		set {
			_widget = value;
		}
	}

	public virtual void Resize() {
		widget.MakePixelPerfect();
		
		// z is set to 1 only so that the Vector3 overload can be used, and that overload passes z
		// through unchanged. A zero in _maxSize makes the widget 0x0.
		Vector3 size = new Vector3( widget.width, widget.height, 1.0f );
		Vector3 rate = Resizer.ResizeAspect( size, this._maxSize, _isStretch );
		
		Resize( rate );
	}
	
	
	public void Resize(Vector3 scale)
	{
		// The cast to int truncates, so a result of 99.9 becomes 99.
		Resize( (int)scale.x, (int)scale.y );
	}
	
	public void Resize(Vector2 scale)
	{
		Resize( (int)scale.x, (int)scale.y );
	}
	
	public void Resize(int width, int height)
	{
		widget.width = width;
		widget.height = height;
	}
}
