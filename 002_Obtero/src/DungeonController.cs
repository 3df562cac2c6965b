using UnityEngine;

using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;


public class DungeonController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


}
