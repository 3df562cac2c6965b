using UnityEngine;

/// <summary>
/// Hands each MenuContentItem its array index in Awake and forwards taps as that index to a
/// configured receiver by SendMessage.
/// </summary>
public class MenuContentController : MonoBehaviour
{
	[SerializeField]
	private GameObject          _objRecieveMessage;
	[SerializeField]
	private MenuContentItem[]   _contents      = new MenuContentItem[]{};
	[SerializeField]
	private string              _callFunction  = string.Empty;

	void Awake ()
	{
		for ( int i = 0; i < _contents.Length; i ++ )
		{
			_contents[ i ].Init( this, i );
		}
	}

	public void OnTapContent ( int index )
	{
		// Does nothing unless both a receiver and a function name are set.
		if ( _objRecieveMessage != null &&
             !string.IsNullOrEmpty( _callFunction ))
        {
			// DontRequireReceiver keeps a missing handler method from raising an error.
			_objRecieveMessage.SendMessage( _callFunction, index, SendMessageOptions.DontRequireReceiver );

        }
	}
}
