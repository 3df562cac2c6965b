/*
 * Component whose OnClick handler has an empty body.
 */
using UnityEngine;

public class SpecialCardButton : MonoBehaviour
{
	private void OnClick ()
	{
		
	}
}
