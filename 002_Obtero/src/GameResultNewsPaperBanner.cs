/*
 * Picks the newspaper banner's four sprites by game type. Interleague and interleague showcase
 * games use the sprite names prefixed with "interleague_", and every other type uses the plain
 * names. Each sprite is then made pixel perfect.
 */
using UnityEngine;
using Obtero.Models.Data;

public class GameResultNewsPaperBanner : MonoBehaviour
{
	[SerializeField]
	private UISprite _logoBig;
	[SerializeField]
	private UISprite _adPrice;
	[SerializeField]
	private UISprite _adTxt;
	[SerializeField]
	private UISprite _adNp;

	public void SetUp(GameData.GameType type)
	{
		string p = string.Empty;
		switch(type){
			case GameData.GameType.Interleague:
			case GameData.GameType.InterleagueShowcase:
				p = "interleague_";
				break;
		}


		_logoBig.spriteName = p + "np_logo_big";
		_logoBig.MakePixelPerfect();
		_adPrice.spriteName = p + "np_ad_price";
		_adPrice.MakePixelPerfect();
		_adTxt.spriteName = p + "np_ad_txt";
		_adTxt.MakePixelPerfect();
		_adNp.spriteName = p + "np_ad_np";
		_adNp.MakePixelPerfect();
	}
}
