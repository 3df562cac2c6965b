/*
 * A help window about the wave: it sets the title, loads the wave explanation image from an asset
 * bundle into the texture, and offers a close button and a jump to the AboutWave help section.
 */
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Models.Data;

public class InterleagueWaveHelpWindow : WindowSceneRoot
{
	[UnityEngine.SerializeField]
	private UILabel _title;

	[UnityEngine.SerializeField]
	private UITexture _contentTexture;

	public override void Init()
	{
		base.Init();
		_title.text = Localization.instance.Get("explanation_board_wave_title");
		AssetInfo info = AssetInfo.FromExplanationName("wave");
		Obtero.Assets.UIAssetBundleExtensions.Show(_contentTexture, info.AssetBundleName, info.AssetName).OnCompleted(delegate (Operation op)
		{
			if (op.Success)
			{
				// The texture is resized to the image only after a successful load.
				_contentTexture.MakePixelPerfect();
			}
		});
	}

	private void OnTapCloseButton()
	{
		Close();
	}

	private void OnTapDetailButton()
	{
		Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutWave);
	}
}
