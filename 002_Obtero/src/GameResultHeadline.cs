/*
 * Fills the result screen's headline area from one game's detail and the two scores. SetUp writes
 * the own side's team name with a fixed suffix and squeezes that label to a set width. It then
 * picks the headline sprites, sky sprite and member animation prefix from the score margin, and
 * finally resizes the three sprites to fit their new artwork.
 */
using UnityEngine;

public class GameResultHeadline : MonoBehaviour
{
    private const string _blueSkySpriteName = "sky_blue";

    private const string _orangeSkySpriteName = "sky_orange";

    private const string _winAnimationPrefix = "anim_top_win_";

    private const string _drawAnimationPrefix = "anim_top_draw_";

    private const string _loseAnimationPrefix = "anim_top_lose_";

    [SerializeField]
    private UISprite _smallHeadline;

    [SerializeField]
    private UISprite _largeHeadline;

    [SerializeField]
    private UILabel _teamName;

    [SerializeField]
    private UISprite _backSky;

    [SerializeField]
    private SpriteAnimationObject _membersAnimation;

    [SerializeField]
    private float _teamNameWidth = 350f;

    public virtual void SetUp(Obtero.Models.State.GameState.GameDetailData detailData, int myTeamScore, int enemyScore)
    {
        _teamName.text = $"{detailData.GetTeamName(detailData.identityGameInningType)}高校";
        // The horizontal scale maps the label's current width onto _teamNameWidth. With the
        // default 350, a 500-wide name gets 0.7, and a 250-wide name is stretched to 1.4.
        float nameScaleX = _teamNameWidth / _teamName.width;
        _teamName.gameObject.transform.localScale = new Vector3(nameScaleX, 1f, 1f);
        _membersAnimation.animationStopCount = 0;
        int scoreMargin = myTeamScore - enemyScore;
        // Interleague games insert an extra segment into the small headline's sprite name. For
        // example, a 3-run interleague win becomes "subheadline_interleague_win_2".
        string text = (detailData.isInterleague ? "interleague_" : string.Empty);
        // The margin is own score minus opponent score. A margin of 8 or more picks the "win_1"
        // artwork and 1 to 7 picks "win_2". Zero picks the draw set, and any negative margin picks
        // the lose set with the orange sky.
        if (scoreMargin >= 8)
        {
            _largeHeadline.spriteName = "np_ttl_main_win_1";
            _smallHeadline.spriteName = "subheadline_" + text + "win_1";
            _membersAnimation.prefix = "anim_top_win_";
            _backSky.spriteName = "sky_blue";
        }
        else if (scoreMargin > 0)
        {
            _largeHeadline.spriteName = "np_ttl_main_win_2";
            _smallHeadline.spriteName = "subheadline_" + text + "win_2";
            _membersAnimation.prefix = "anim_top_win_";
            _backSky.spriteName = "sky_blue";
        }
        else if (scoreMargin == 0)
        {
            _largeHeadline.spriteName = "np_ttl_main_draw_1";
            _smallHeadline.spriteName = "subheadline_" + text + "draw_1";
            _backSky.spriteName = "sky_blue";
            _membersAnimation.prefix = "anim_top_draw_";
        }
        else
        {
            _largeHeadline.spriteName = "np_ttl_main_lose_1";
            _smallHeadline.spriteName = "subheadline_" + text + "lose_1";
            _backSky.spriteName = "sky_orange";
            _membersAnimation.prefix = "anim_top_lose_";
        }
        // Runs after the sprite names change, so each sprite takes the size of its new artwork.
        _largeHeadline.MakePixelPerfect();
        _smallHeadline.MakePixelPerfect();
        _backSky.MakePixelPerfect();
    }
}
