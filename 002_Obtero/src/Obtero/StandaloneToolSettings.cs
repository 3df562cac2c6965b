/*
 * Lazily created singleton whose root path is Unity's data path followed by /../, that is, the
 * folder one level above the data folder.
 */
using UnityEngine;

namespace Obtero
{
	public class StandaloneToolSettings
	{
		static StandaloneToolSettings _instance;
		StandaloneToolSettings()
		{
			appRootPath = Application.dataPath + "/../";
		}

		public static StandaloneToolSettings Instance{
			get{
				if (_instance == null) {
					_instance = new StandaloneToolSettings ();
				}
				return _instance;
			}
		}

		public string appRootPath {get; private set;}

	}

}
