/*
 * Switches a UI between its loading, success and error roots by activating the chosen root and
 * deactivating the other two. Each root is optional and a null root is skipped, so a switcher can
 * drive only some of the states.
 */
using Beltelio;

using UnityEngine;

public class LoadActiveSwitcher : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private GameObject _loadingRoot;

	[SerializeField]
	private GameObject _successRoot;

	[SerializeField]
	private GameObject _errorRoot;

	public void SwitchLoading()
	{
		ActiveSwitchLoading(true);
		ActiveSwitchSuccess(false);
		ActiveSwitchError(false);
	}

	public void SwitchSuccess()
	{
		ActiveSwitchLoading(false);
		ActiveSwitchSuccess(true);
		ActiveSwitchError(false);
	}

	public void SwitchError()
	{
		ActiveSwitchLoading(false);
		ActiveSwitchSuccess(false);
		ActiveSwitchError(true);
	}

	private void ActiveSwitchLoading(bool active)
	{
		if (_loadingRoot != null)
		{
			_loadingRoot.SetActive(active);
		}
	}

	private void ActiveSwitchSuccess(bool active)
	{
		if (_successRoot != null)
		{
			_successRoot.SetActive(active);
		}
	}

	private void ActiveSwitchError(bool active)
	{
		if (_errorRoot != null)
		{
			_errorRoot.SetActive(active);
		}
	}
}
