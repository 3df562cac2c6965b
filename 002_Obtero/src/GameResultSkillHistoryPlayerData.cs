/*
 * List item showing one player in the skill history: name, face icon, position icon and weather
 * icon. A player with no participated position keeps the old position sprite, and bench skills
 * hide that icon. A weather attribute that differs from the selected game's weather is shown as
 * None.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Assets;
using UnityEngine;

public class GameResultSkillHistoryPlayerData : ListItemBase
{
	[SerializeField]
	private UISprite _positionIcon;
	[SerializeField]
	private UILabel _playerName;
	[SerializeField]
	private UISprite _face;
	[SerializeField]
	private UISprite _weatherIcon;

	public void SetUp(GamePlayerData gamePlayer, bool isBenchSkill, WeatherAttribute weatherAttribute)
	{
		_playerName.text = gamePlayer.name;

		// アバター
		var assetInfo = Obtero.Assets.AssetInfo.GetActivityListIconAssetInfo();
		// The resize here runs in the completion callback whether or not the load succeeded.
		_face.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(gamePlayer.avatarId)).OnCompleted(
			(operation) => {
				// 表示を整えるために
				_face.MakePixelPerfect();
				_face.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			}
		);

		if(gamePlayer.participatedPosition != null)
		{
			_positionIcon.spriteName = SpriteNameUtil.GetPositionIconSpriteName(37, (DefencePosition)gamePlayer.participatedPosition.Value);
		}

		//天気属性は、選択したゲームと同じならそのままアイコン表示
		WeatherAttribute selectedGameWeatherAttribute = Obtero.Service.GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
		if (weatherAttribute != selectedGameWeatherAttribute)
		{
			weatherAttribute = WeatherAttribute.None;
		}

		Weather.SetWeatherIcon(_weatherIcon, weatherAttribute, Weather.IconSize.Chara_34);
		_positionIcon.gameObject.SetActive(!isBenchSkill);
	}
}
