/*
 * Shows a character's activity-list icon in the sprite, loaded by asset bundle and name, and
 * resizes the sprite to fit once loading succeeds.
 */
using UnityEngine;
using Obtero.Assets;
using Beltelio;

public class SimpleCharacterFaceIcon : MonoBehaviour
{
	[SerializeField]
	private UISprite _faceSprite;

	public void SetFaceSpriteNmae(long characterId)
	{
		var assetInfo = Obtero.Assets.AssetInfo.GetActivityListIconAssetInfo();
		_faceSprite.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(characterId))
			.OnCompleted((op) =>
			{
				if (op.Success)
				{
					_faceSprite.MakePixelPerfect();
				}
			});
	}
}
