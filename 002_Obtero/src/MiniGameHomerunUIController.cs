/*
 * Home-run contest variant of the batting UI controller. It hands the base class the derby UI
 * controller through the _derby override, forwards home-run count and distance updates to that
 * controller's homerunStatus, and positions the score cut-in for each result type. Setup runs the
 * base setup and then sets the start text key.
 */
using UnityEngine;

/// <summary>
///     ミニゲーム / ホームランコンテスト用のイベントからのUI制御
/// </summary>
public class MiniGameHomerunUIController : MiniGameBattingUIController
{
    /* ------------------------------------------------------------
        Property
    ------------------------------------------------------------ */
    protected override MiniGameDerbyUIController _derby
    {
        // Returns the public serialized field, so the base class uses whichever derby controller
        // is assigned in the inspector, or null if none is.
        get { return _derbyUIController; }
    }

    /* ------------------------------------------------------------
        Public Field
    ------------------------------------------------------------ */
	public MiniGameDerbyUIController _derbyUIController;

    /* ------------------------------------------------------------
        Private Field
    ------------------------------------------------------------ */
    // 演出その他UIの親となるTransform
    [SerializeField]
    private Transform _centerTransform;

    /* ------------------------------------------------------------
        Public Property
    ------------------------------------------------------------ */
    public MiniGameHomerunStatus homerunStatus
    {
        get {return _derbyUIController.homerunStatus;}
    }

    /* ------------------------------------------------------------
        Ohter Field
    ------------------------------------------------------------ */
    // 演出その他UIの位置（中心からの差分座標）(Excellent)
    private readonly Vector3 _excellentLocalPosition = new Vector3(-70f, 145f, 0f);

    // 演出その他UIの位置（中心からの差分座標）(miss)
    private readonly Vector3 _missLocalPosition = new Vector3(-20f, 145f, 0f);

    /* ------------------------------------------------------------
        Public Method
    ------------------------------------------------------------ */
    public override void Setup(MiniGameScene.SceneParam param, MiniGameTap.OnClick onClickRect, MiniGameTap.OnClick onClickButton)
    {
        base.Setup(param, onClickRect, onClickButton);
        
        common.SetStartTxt("game_hr_start");
    }

    /// <summary>
    /// ホームラン数をセット
    /// </summary>
    /// <param name="homerunCount"></param>
    public void SetHomerunCount(float homerunCount)
    {
        _derbyUIController.homerunStatus.SetHomerunCount(homerunCount);
    }

    /// <summary>
    /// ホームラン飛距離をセット
    /// </summary>
    /// <param name="distance"></param>
    public void SetHomerunDistance(float distance)
    {
        _derbyUIController.homerunStatus.SetHomerunDistance(distance);
    }

    /// <summary>
    /// ジャストミートのUIが出る位置のセット
    /// </summary>
    /// <param name="resultType">Result type.</param>
    public void SetScorePosition(MiniGameCutin.ResultType resultType)
    {
        float counterRate = 1f;
        switch (resultType) 
        {
            case MiniGameCutin.ResultType.Excellent:
                counterRate = 1.7f;
                // The local offset is applied first because the world position read below is
                // derived from it. Excellent uses (-70, 145) with a counter rate of 1.7.
                _centerTransform.localPosition = _excellentLocalPosition;
                break;

            default:
                // Every other result, not only a miss, uses (-20, 145) with a counter rate of 1.4.
                counterRate = 1.4f;
                _centerTransform.localPosition = _missLocalPosition;
                break;
        }
        
        var centerPosition = _centerTransform.position;
        common.SetCutinScorePosition(centerPosition, resultType);
        // -30 is passed as the margin, together with the counter rate chosen above.
        common.SetCutinScoreMarginAndScale(-30f, counterRate, resultType);
    }
}
