/*
 * Turns mouse-button-0 presses on this object's collider into flick events sent through
 * SendMessage. Update polls input each frame while the collider is enabled. On a press it can
 * raycast from CameraManager.uiCamera to confirm that this collider is hit and no unignored
 * collider is, then records the start point and sends OnStartFlick. While the button is held,
 * movement can emit OnMoveFlick, and release emits OnEndFlick; both carry the delta from the start
 * point and both are filtered by the min/max range. Deltas are in screen pixels, or in this
 * transform's local space when local calculation is on, converted through NGUI's
 * UICamera.mainCamera.
 */
using UnityEngine;

/// <summary>
/// フリック認識用の当たり判定を持たせるコンポーネント
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class FlickObject : MonoBehaviour
{
	[System.Serializable]
	internal sealed class FlickRange
	{
		public Vector3 from = Vector3.zero;
		public Vector3 to = Vector3.zero;
	}

	/// <summary>
	/// When true, a press starts a drag only if the ray through the pointer hits this collider and
	/// every other collider it hits is in the ignore lists.
	/// </summary>
	[SerializeField] private bool _startFlickIfHitJustSelf = true;
	[SerializeField] private bool _calculateToLocalPosition;
	[SerializeField] private bool _invokeOnMoveFlick;
	[SerializeField] private System.Collections.Generic.List<GameObject> _ignoreTargets = new System.Collections.Generic.List<GameObject>();
	[SerializeField] private System.Collections.Generic.List<string> _ignoreTags = new System.Collections.Generic.List<string>();

	/// <summary>
	/// Per-axis bounds on the absolute delta. A component of zero disables that bound, and z is
	/// never checked.
	/// </summary>
	[SerializeField] private Vector3 _minFlickRange = Vector3.zero;
	[SerializeField] private Vector3 _maxFlickRange = Vector3.zero;

	/// <summary>
	/// When null or this object, events go only to this object; see Send.
	/// </summary>
	[SerializeField] private GameObject _eventReceiver;
	[SerializeField] private string _receiverMethodOnStartFlick = string.Empty;
	[SerializeField] private string _receiverMethodOnEndFlick = string.Empty;
	[SerializeField] private string _receiverMethodOnMoveFlick = string.Empty;

	/// <summary>
	/// Raw screen position of the press, and deltas are always measured from it.
	/// </summary>
	private Vector3 _positionOnStartDrag = Vector3.zero;

	private bool _isDragging;

	/// <summary>
	/// Last position seen, so OnMoveFlick fires only on frames where the pointer has moved.
	/// </summary>
	private Vector3 _prevMousePosition = Vector3.zero;


	private Collider _cacheCollider;


	public bool startFlifkIfHitJustSelf
	{
		get
		{
			return _startFlickIfHitJustSelf;
		}
		set
		{
			_startFlickIfHitJustSelf = value;
		}
	}
	public bool calculateToLocalPosition
	{
		get
		{
			return _calculateToLocalPosition;
		}
		set
		{
			_calculateToLocalPosition = value;
		}
	}

	public Vector3 minFlickRange
	{
		get
		{
			return _minFlickRange;
		}
		set
		{
			// Negative components clamp to zero, which turns that bound off, and z is left
			// unchanged.
			_minFlickRange.x = value.x < 0.0f ? 0.0f : value.x;
			_minFlickRange.y = value.y < 0.0f ? 0.0f : value.y;
		}
	}

	public Vector3 maxFlickRange
	{
		get
		{
			return _maxFlickRange;
		}
		set
		{
			_maxFlickRange.x = value.x < 0.0f ? 0.0f : value.x;
			_maxFlickRange.y = value.y < 0.0f ? 0.0f : value.y;
		}
	}

	public bool invokeOnMoveClick
	{
		get
		{
			return _invokeOnMoveFlick;
		}
		set
		{
			_invokeOnMoveFlick = value;
		}
	}

	public Collider cacheCollider
	{
		get
		{
			if( _cacheCollider == null )
			{
				_cacheCollider = GetComponent<Collider>();
			}
			return _cacheCollider;
		}
	}

	/// <summary>
	/// Drops any drag in progress, so re-enabling never resumes it or sends a stale OnEndFlick.
	/// </summary>
	void OnDisable()
	{
		_isDragging = false;
	}

	void Update()
	{
		// A disabled collider cancels the drag without sending any end event.
		if( cacheCollider.enabled )
		{
			CheckAndMoveDrag();
		}
		else
		{
			_isDragging = false;
		}
	}

	protected virtual void CheckAndMoveDrag()
	{
		if( _isDragging )
		{
			if( Input.GetMouseButtonUp( 0 ) )
			{
				_isDragging = false;
				// The delta is release position minus start, and it is sent only if RangeContains
				// accepts it, so an out-of-range release ends the drag silently.
				var delta = CalcDelta( Input.mousePosition, _positionOnStartDrag );
				if( RangeContains( delta ) )
				{
					Send( "OnEndFlick", _receiverMethodOnEndFlick, delta );
				}
			}
			else if( _invokeOnMoveFlick && Input.mousePosition != _prevMousePosition )
			{
				_prevMousePosition = Input.mousePosition;
				var delta = CalcDelta( Input.mousePosition, _positionOnStartDrag );
				if( RangeContains( delta ) )
				{
					Send( "OnMoveFlick", _receiverMethodOnMoveFlick, delta );
				}
			}
		}
		else if( !_isDragging && Input.GetMouseButtonDown( 0 ) )
		{
			_isDragging = true;
			
			if ( _startFlickIfHitJustSelf )
			{
				// Assume no hit; the loop below restores true only when this collider is hit. Any
				// other collider not in the ignore lists forces false and stops the loop. Whatever
				// order the hits arrive in, the drag therefore starts only if this collider is hit
				// and every other hit is ignored.
				_isDragging = false;
				Ray ray = CameraManager.uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit[] hitAll = Physics.RaycastAll(ray, Mathf.Infinity);
				foreach (var hit in hitAll)
				{
					if (hit.collider != cacheCollider)
					{
						if (_ignoreTargets.Contains(hit.collider.gameObject))
						{
							continue;
						}
							
						if(_ignoreTags.Exists(o => hit.collider.CompareTag(o)))
						{
							continue;
						}

						_isDragging = false;
						break;
					}
					else
					{
						_isDragging = true;
					}
				}
			}

			if ( _isDragging )
			{
				_isDragging = true;
				// Start and previous positions keep the raw screen point even in local mode,
				// because CalcDelta converts both later.
				_prevMousePosition = _positionOnStartDrag = Input.mousePosition;

				if ( _calculateToLocalPosition )
				{
					Vector3 localPos = Vector3.zero;
					if ( ScreenToLocal( Input.mousePosition, out localPos ) )
					{
						// The converted point's z is replaced by the object's own local z before
						// sending.
						localPos.z = transform.localPosition.z;
						Send( "OnStartFlick", _receiverMethodOnStartFlick, localPos );
					}
					else
					{
						// Without a camera the press is rejected, so no end event can follow a
						// start that was never sent.
						_isDragging = false;
					}
				}
				else
				{
					Send( "OnStartFlick", _receiverMethodOnStartFlick, _positionOnStartDrag );
				}
			}
		}
	}

	/// <summary>
	/// With no separate receiver, this object gets one message named alter, or method when alter is
	/// empty. With a separate receiver, this object always gets the default method name, and the
	/// receiver gets alter or method. DontRequireReceiver means a missing handler is not an error.
	/// </summary>
	protected void Send( string method, string alter, Vector3 pos)
	{
		if( _eventReceiver == null || _eventReceiver == gameObject )
		{
			if( string.IsNullOrEmpty( alter ) )
			{
				gameObject.SendMessage( method, pos, SendMessageOptions.DontRequireReceiver );
			}
			else
			{
				gameObject.SendMessage( alter, pos, SendMessageOptions.DontRequireReceiver );
			}
		}
		else if( _eventReceiver != null )
		{
			gameObject.SendMessage( method, pos, SendMessageOptions.DontRequireReceiver );
			
			if( string.IsNullOrEmpty( alter ) )
			{
				_eventReceiver.SendMessage( method, pos, SendMessageOptions.DontRequireReceiver );
			}
			else
			{
				_eventReceiver.SendMessage( alter, pos, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	/// <summary>
	/// Compares absolute delta components, so direction is ignored. Example: with min (30,0), max
	/// (0,100) and delta (-40,120), x=40 passes the min, y has no min to check, but y=120 exceeds
	/// 100, so the result is false.
	/// </summary>
	protected virtual bool RangeContains( Vector3 delta )
	{
		float x = delta.x;
		float y = delta.y;
		if( x < 0 )
			x *= -1.0f;
		if( y < 0 )
			y *= -1.0f;

		if( _minFlickRange.x != 0.0f )
		{
			if( x < _minFlickRange.x )
			{ 
				return false;
			}
		}

		if( _minFlickRange.y != 0.0f )
		{
			if( y < _minFlickRange.y )
			{
				return false;
			}
		}

		if( _maxFlickRange.x != 0.0f )
		{
			if( x > _maxFlickRange.x )
			{ 
				return false;
			}
		}

		if( _maxFlickRange.y != 0.0f )
		{
			if( y > _maxFlickRange.y )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Returns from minus to. In local mode both points are converted, and if either conversion
	/// fails zero is returned.
	/// </summary>
	protected Vector3 CalcDelta( Vector3 from, Vector3 to )
	{
		Vector3 delta = Vector3.zero;
		if( _calculateToLocalPosition )
		{
			Vector3 localFrom = Vector3.zero;
			Vector3 localTo = Vector3.zero;
			if( ScreenToLocal( from, out localFrom ) &&
			ScreenToLocal( to, out localTo ) )
			{
				delta = localFrom - localTo;
			}
		}
		else
		{
			delta = from - to;
		}
		return delta;
	}

	/// <summary>
	/// スクリーン座標からローカル座標へ変換
	/// </summary>
	/// <param name="screenPoint">スクリーン座標</param>
	/// <param name="localPoint">ローカル座標</param>
	/// <returns>変換できた時にtrue</returns>
	protected bool ScreenToLocal( Vector3 screenPoint, out Vector3 localPoint )
	{
		// NGUIのカメラ
		if ( UICamera.mainCamera != null )
		{
			// The screen point goes to world space through NGUI's main UI camera, then into this
			// transform's local space.
			localPoint = UICamera.mainCamera.ScreenToWorldPoint( screenPoint );		
			localPoint = transform.worldToLocalMatrix.MultiplyPoint( localPoint );
			return true;
		}
		else
		{
			Debug.LogWarning( "camera was not found." );
			localPoint = screenPoint;
			return false;
		}
	}

	/// <summary>
	/// ローカル座標からスクリーン座標へ変換
	/// </summary>
	/// <param name="localPoint">ローカル座標</param>
	/// <param name="worldPoint">スクリーン座標</param>
	/// <returns>変換できた時にtrue</returns>
	protected bool LocalToScreen( Vector3 localPoint, out Vector3 worldPoint )
	{
		// NGUIのカメラ経由
		if ( UICamera.mainCamera != null )
		{
			// Maps the local point to world space with this transform, then projects it with
			// CameraManager.uiCamera.
			worldPoint = CameraManager.uiCamera.WorldToScreenPoint( transform.localToWorldMatrix.MultiplyPoint( localPoint ) );
			return true;
		}
		else
		{
			worldPoint = localPoint;
			Debug.LogWarning( "camera was not found." );
			return false;
		}
	}
}
