using UnityEngine;

namespace Beltelio.Logic.Backend
{
	/// <summary>
	/// Gives BackendLogic its per-frame turn on the main thread.
	/// </summary>
	public class BackendLogicRunner : MonoBehaviour
	{
		void Update()
		{
			BackendLogic.Instance.Update();
		}
	}
}
