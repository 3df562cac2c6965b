/// <summary>
/// A sprite shown as a sector of a circle: fillAmount 1 shows it whole, 0 shows none, and a gauge
/// tweens it in between.
/// </summary>
public class SectorFillingSprite : UISprite
{
	protected override void Awake()
	{
		base.Awake();
		fillDirection = FillDirection.Radial360;
	}
}
