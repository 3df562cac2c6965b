/*
 * Shows a frame sprite chosen from a weather attribute. Init hides the object, and Setup activates
 * it and sets the NGUI sprite name, or hides it when no sprite is assigned.
 */
using UnityEngine;

public class GameItemFrame : MonoBehaviour 
{
	[SerializeField] private UISprite _frame;

	public void Init()
	{
		gameObject.SetActive( false );
	}

	public void UpdateDepth( int depth )
	{
		if ( _frame != null )
		{
			_frame.depth = depth;	
		}
	}
	
	public void Setup( int type )
	{
		// Integers are cast straight to the enum, and values without a case fall to the default
		// "none" frame.
		Setup( (Obtero.Const.WeatherAttribute)type );
	}
	
	public void Setup( Obtero.Const.WeatherAttribute weatherAttribute )
	{
		if ( _frame == null )
		{
			gameObject.SetActive( false );
			return;
		}

		gameObject.SetActive( true );
		switch ( weatherAttribute )
		{
		case Obtero.Const.WeatherAttribute.None:
			_frame.spriteName = "thumb_item_frame_none";
			break;
		case Obtero.Const.WeatherAttribute.Sunny:
			_frame.spriteName = "thumb_item_frame_sun";
			break;
		case Obtero.Const.WeatherAttribute.Cloudy:
			_frame.spriteName = "thumb_item_frame_cloudy";
			break;
		case Obtero.Const.WeatherAttribute.Rainy:
			_frame.spriteName = "thumb_item_frame_rain";
			break;
		default:
			_frame.spriteName = "thumb_item_frame_none";
			break;
		}
	}
}
