using UnityEngine;

/// <summary>
/// Reports clicks to its controller with the index the controller assigned.
/// </summary>
public class MenuContentItem : MonoBehaviour
{
	private MenuContentController	_controller;
	/// <summary>
	/// Stays -1 until Init; before that _controller is null, so clicks are ignored.
	/// </summary>
	private int						_contentIndex		= -1;

	public void Init ( MenuContentController controller, int index )
	{
		_controller		= controller;
		_contentIndex	= index;
	}

	public void OnClick ()
	{
		if ( _controller != null )
		{
			_controller.OnTapContent( _contentIndex );
		}
	}
}
