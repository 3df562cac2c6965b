/*
 * Forwards a named call to a target object via SendMessage, optionally with one argument.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour
{
	public GameObject target;
	public string methodName;
	
	public bool useValue = false;
	public int intValue = 0;
	public string stringValue;
	public GameObject gameObjectValue;

	public void OnReceiveMessage()
	{
		if(useValue)
		{
			object value = null;
			// Only one value is sent, checked in order: the object, then a non-empty string, else
			// the int.
			if(gameObjectValue != null)
			{
				value = gameObjectValue;
			}
			else if(!string.IsNullOrEmpty(stringValue))
			{
				value = stringValue;
			}
			else
			{
				value = intValue;
			}
			
			target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
