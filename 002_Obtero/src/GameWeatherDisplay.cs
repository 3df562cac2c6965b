/*
 * Shows the current game's weather as an icon and a name centered in a row, or hides itself.
 * Update works out the weather once and afterwards returns early. If the weather feature is off,
 * or there is no in-session game, the display is hidden.
 */
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using UnityEngine;

public class GameWeatherDisplay : MonoBehaviour {
	[SerializeField]				private UISprite _weatherIcon;
	[SerializeField]				private UILabel _weatherLabel;
	[SerializeField]				private GameObject _centeringRoot;

	private bool alreadySetup;

	public void Update () {
		if (this.alreadySetup)
		{
			return;
		}

		// 時間帯の変化の機能がOffになっている
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather) == false)
		{
			this.Setup(WeatherAttribute.None);
			this.alreadySetup = true;
			return;
		}
		
		GameState gameState = GameServiceGenerated.New().GetState();
		GameData gameData = gameState.GetInSessionGameCheckTime();
		if (gameData == null )
		{
			//ゲームが無い場合は非表示
			this.Setup(WeatherAttribute.None);
			this.alreadySetup = true;
			return;
		}
		
		// 現在時刻に該当する
		{
			this.Setup(gameData.weatherAttribute);
			this.alreadySetup = true;
		}
	}

	public void Setup(WeatherAttribute attr)
	{
		// A zero attribute hides the whole object, which also stops Update from running.
		if ( attr == 0 )
		{
			gameObject.SetActive( false );
		}
		else
		{
			gameObject.SetActive( true );
			
			Weather.SetWeatherIcon(this._weatherIcon, attr, Weather.IconSize.Game);
			Weather.SetWeatherName(this._weatherLabel, attr);
			Centering();
		}
	}
	
	[ContextMenu("Excute")]
	void Centering()
	{
		if ( _centeringRoot == null )
			return;
	
		// Lays the child widgets out left to right, centered on the root's x, with each width
		// multiplied by that widget's x scale. Example: widths 40 and 60 at root x 0 give a total
		// of 100, a start of -50, and centers at -30 and 20.
		UIWidget[] widgets = _centeringRoot.transform.GetComponentsInChildren<UIWidget>();
		
		float widgetTotalWidth = 0f;
		foreach ( UIWidget widget in widgets )
		{
			float width = widget.width * widget.transform.localScale.x;
			widgetTotalWidth += width;
		}
		
		float itemSpaceTotalWidth = 0f;
		widgetTotalWidth += itemSpaceTotalWidth * (widgets.Length - 1);
		
		float start = _centeringRoot.transform.localPosition.x - widgetTotalWidth * 0.5f;
		foreach ( UIWidget widget in widgets )
		{
			Vector3 scale = widget.transform.localScale;
			float width = widget.width * scale.x * 0.5f;
			
			Vector3 pos = widget.transform.localPosition;
			pos.x = start + width;
			widget.transform.localPosition = pos;

			float totalWidth = widget.width * scale.x;
			
			start += totalWidth + itemSpaceTotalWidth;
		}
	}
}
