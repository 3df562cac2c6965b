using UnityEngine;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Models;
using Obtero.Service;

/// <summary>
/// TrainingBaseScene
/// </summary>
public class TrainingBaseScene : SceneRoot
{
	[SerializeField]
	private CharacterSerifScene.Param _characterSerifParam = null;

	[SerializeField]
	private BarWithTitle.Param _barWithTitleParam = null;

	/// <summary>
	/// キャラクターのセリフ表示部の参照
	/// </summary>
	protected CharacterSerifScene _characterSerif = null;

	public override void Awake()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake();
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public override void Init()
	{
		base.Init();

		// Cached so PlayCharacterMessage can reach it; it stays null when no CharacterSerifScene
		// is loaded.
		_characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();

		if (_characterSerif != null)
		{
			_characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
		}
	}

	//演出見出しの再生
	public void PlayCharacterMessage(string message)
	{
		// Not null-checked, unlike Init, so calling this without a CharacterSerifScene loaded
		// throws.
		_characterSerif.Appear (message);

		return;
	}

	/// <summary>
	/// 戻るボタンが押されたときの処理
	/// </summary>
	public override void OnGlobalNaviBack()
	{
        SceneManager.Instance.BackScene();
	}

    /// <summary>
    /// 端末のバックボタンが押されたとき
    /// </summary>
    public override void OnAndroidBackButton() {
        // The device back key takes the same path as the on-screen back button.
        this.OnGlobalNaviBack();
    }
}
