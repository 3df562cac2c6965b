/*
 * On each enable, shows or hides its own GameObject by whether a named game function is enabled,
 * and hides it when the name matches no enum member.
 */
using UnityEngine;
using Obtero.Logic;

public class ActiveSwitcherByFeature : MonoBehaviour
{
	[SerializeField]
	private string _feature;

	[SerializeField]
	private bool _isActivatedIfFeatureEnabled;

	private void OnEnable()
	{
		try
		{
			var func = (ApplicationLogic.GameFunction)System.Enum.Parse(typeof(ApplicationLogic.GameFunction), _feature);
			// The object is active when the feature state equals the flag, so a false flag shows
			// it only while the feature is off.
			gameObject.SetActive(ApplicationLogic.IsEnableGameFunction(func) == _isActivatedIfFeatureEnabled);
		}
		catch
		{
			Debug.LogWarning(_feature + " is not member of ApplicationLogic.GameFunction.");
			gameObject.SetActive(false);
		}
	}
}
