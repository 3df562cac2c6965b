/*
 * Sets up the point-scored background for today's weather and plays its PointBackground clip.
 * SetUp builds the atlas and sprite names from the lowercased weather name and hands them to the
 * AssetBundleSprite before running the base setup. Play passes the callback straight to the
 * inherited CoPlayAnimation.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class PointBackgroundAnimation : SpeedScaleAnimation
{
    [SerializeField]
    private AssetBundleSprite _background;
    private const string backgroundABName = "game_get_point_bg";
    private const string backgroundAtlasNameBase = "game_get_point_bg_{0}Atlas";
    private const string backgroundSpriteNameBase = "img_pointGetBG_{0}";

    [SerializeField]
	private UISprite _minus;

    [SerializeField]
	private GameObject _characters;

    private OnBaseGameAnimationComplete _callback;

    /// <summary>
    /// Read by PointGetAnimation, which hands the same object to the scorer animation.
    /// </summary>
    public GameObject characters
    {
        get
        {
            return _characters;
        }
    }

    public override void SetUp(params object[] args)
    {
        WeatherAttribute weatherAttribute = MyUserData.Instance.todayWeather;
        // For example, a weather value named Rain would give game_get_point_bg_rainAtlas and
        // img_pointGetBG_rain.
        string abAtlasName = string.Format(backgroundAtlasNameBase, weatherAttribute.ToString().ToLower());
        string spriteName = string.Format(backgroundSpriteNameBase, weatherAttribute.ToString().ToLower());
        _background.UpdateSpriteName(backgroundABName, abAtlasName, spriteName);
        base.SetUp(args);
    }

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, "PointBackground"));
	}
}
