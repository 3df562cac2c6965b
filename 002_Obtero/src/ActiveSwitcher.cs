/*
 * Holds a key and a polarity flag, and has no behaviour of its own.
 */
using UnityEngine;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

public class ActiveSwitcher : MonoBehaviour
{
	public string key;
	public bool trueIsActive = true;
}
