/*
 * Controls the extra decorations of the mini-game frame. The thunder sprites are toggled together
 * through isThunder, and the boss-mode objects are switched by SetBossMode. The hard-mode objects
 * are shown only in Precision batting mode and are repositioned vertically to suit the screen.
 */
using UnityEngine;
using Beltelio.Scene;
using static Obtero.Const;

/// <summary>
/// ミニゲーム中のフレーム.
/// </summary>
public class MiniGameFrame : BaseScript
{
	/// <summary>
	/// 稲妻.
	/// </summary>
	public bool isThunder
	{
		// Reads only the first sprite, so the array must not be empty and the other sprites are
		// taken to share its state.
		get { return _thunders[0].gameObject.activeSelf; }
		set
		{
			foreach (UISprite thunder in _thunders)
			{
				thunder.gameObject.SetActive(value);
			}
		}
	}

	/// <summary>
	/// 稲妻のスプライト.
	/// </summary>
	[SerializeField]
	private UISprite[] _thunders;

	/// <summary>
	/// モードにあわせた表示を切り替え.
	/// </summary>
	[SerializeField]
	private GameObject[] _hardmodes;

	/// <summary>
	/// ボスモード表示を切り替え.
	/// </summary>
	[SerializeField]
	private GameObject[] _bossmodes;

	/// <summary>
	/// ボスモード表示を切り替え.
	/// </summary>
	/// <param name="isEnable">有効フラグ</param>
	public void SetBossMode(bool isEnable)
	{
		foreach (var boss in _bossmodes)
		{
			boss.SetActive(isEnable);
		}
	}

	/// <summary>
	/// モードにあわせて表示を切り替え.
	/// </summary>
	/// <param name="mode"></param>
	public void SwitchBattingMode(MinigameBattingMode mode)
	{
		SetHardMode(mode == MinigameBattingMode.Precision);
	}

	/// <summary>
	/// 表示切り替え.
	/// </summary>
	public void HideBattingMode()
	{
		SetHardMode(false);
	}

	/// <summary>
	/// ハードモード表示を切り替え.
	/// </summary>
	/// <param name="isEnable">有効フラグ</param>
	private void SetHardMode(bool isEnable)
	{
		if (_hardmodes == null)
		{
			Debug.LogError("hard mode sprite is null!!!");
			return;
		}

		foreach (var hardmode in _hardmodes)
		{
			Vector3 position = hardmode.transform.localPosition;
			if (CameraManager.hasSafeArea)
			{
				// Each object keeps its side of the frame and snaps to a fixed height: ±230 with a
				// safe area, ±252 without. For example y = -240 becomes -252, and y = 0 counts as
				// the top side.
				position.y = hardmode.transform.localPosition.y < 0 ? -230 : 230;
			}
			else
			{
				position.y = hardmode.transform.localPosition.y < 0 ? -252 : 252;
			}
			hardmode.transform.localPosition = position;
			hardmode.SetActive(isEnable);
		}
	}
}
