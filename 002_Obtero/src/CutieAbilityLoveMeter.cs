/*
 * Shows a cutie's love rank as a name label and a fill gauge, and previews the next rank when a
 * pending ability gain would reach the cutie's upper limit. UpdateLoveRank stores the cutie and
 * rank ids and draws the committed state. Preview and ResetPreview read those stored ids, so
 * UpdateLoveRank must run first. UpdateData and PreviewData compute the same ratio but write to
 * different gauges and use different label colours.
 */
using Obtero.Models.Data;
using Obtero.Common;
using UnityEngine;
using Obtero;

public class CutieAbilityLoveMeter : CutieAbilityMeter
{
    [SerializeField] private ShirinkWidthLabel _loveRankLabelTxt;
    [SerializeField] private UISprite _loveRankFill;
    [SerializeField] private UISprite _loveRankFillPreview;
    [SerializeField] private GameObject _rankUpPreview;

    /// <summary>
    /// Kept from the last UpdateLoveRank so that ResetPreview can redraw the meter without being
    /// given the cutie object again.
    /// </summary>
    private int _cutieId;
    private int _loveRankId;

    public void UpdateLoveRank(UserCutieLargeData cutie)
    {
        _cutieId = cutie.cutieId;
        _loveRankId = cutie.loveRankId;

        LoveRankData loveRank = MasterDataManager.GetCutieLoveRank(_loveRankId);
        UpdateData( cutie.cutieId, loveRank );
    }
    
    private void UpdateData(int cutieId, LoveRankData loveRank)
    {
        _loveRankLabelTxt.label.color = Color.white;
        _loveRankLabelTxt.text = (loveRank != null) ? loveRank.name : string.Empty;

        // ランクのゲージは進化途中のキャラの場合、進化途中の最大ランクが表示される
        // [loveRankId]と[userCutieId]のマスタの[rank]が最大に達した時に進化になるので
        // 【[loveRank]のrank / [その状態のキャラの最大ランク]のrank】
        // で表現する
        // こうすると、上位交換ボタンが表示される状態の時は常に100%表示になる
        int maxLoveRankId = MasterDataManager.GetMaxLoveRankId( cutieId );
        LoveRankData maxLoveRankInNowStepCutie = MasterDataManager.GetCutieLoveRank( maxLoveRankId );
        if ( loveRank != null && maxLoveRankInNowStepCutie != null && maxLoveRankInNowStepCutie.rank > 0 ) {
            // For example, rank 3 against a stage maximum of 5 gives a fill of 0.6. The rank > 0
            // check keeps the division away from zero.
            _loveRankFill.fillAmount = ( float )loveRank.rank / maxLoveRankInNowStepCutie.rank;
        } else {
            _loveRankFill.fillAmount = 0.0f;
        }

        // Drawing the committed state clears any leftover preview gauge and hides the rank-up
        // marker.
        _loveRankFillPreview.fillAmount = 0.0f;
        _rankUpPreview.SetActive( false );
    }

    private void PreviewData(int cutieId, LoveRankData loveRank)
    {
        _loveRankLabelTxt.label.color = Color.yellow;
        _loveRankLabelTxt.text = (loveRank != null) ? loveRank.name : string.Empty;

        // ランクのゲージは進化途中のキャラの場合、進化途中の最大ランクが表示される
        // [loveRankId]と[userCutieId]のマスタの[rank]が最大に達した時に進化になるので
        // 【[loveRank]のrank / [その状態のキャラの最大ランク]のrank】
        // で表現する
        // こうすると、上位交換ボタンが表示される状態の時は常に100%表示になる
        int maxLoveRankId = MasterDataManager.GetMaxLoveRankId( cutieId );
        LoveRankData maxLoveRankInNowStepCutie = MasterDataManager.GetCutieLoveRank( maxLoveRankId );
        if ( loveRank != null && maxLoveRankInNowStepCutie != null && maxLoveRankInNowStepCutie.rank > 0 ) {
            // Only the preview gauge changes here, so the committed fill stays visible beneath it.
            _loveRankFillPreview.fillAmount = ( float )loveRank.rank / maxLoveRankInNowStepCutie.rank;
        } else {
            _loveRankFillPreview.fillAmount = 0.0f;
        }

        _rankUpPreview.SetActive( true );
    }

    public override int Preview(UserCutieLargeData cutie, int lv, int upGauge)
    {
        int diff = base.Preview( cutie, lv, upGauge );

        float upper = cutie.GetUpperAbility( abilityType );
        LoveRankData noewLoveRank = MasterDataManager.GetCutieLoveRank( _loveRankId );
		// The next rank is previewed only when the gain returned by base.Preview meets the upper
		// ability value and the current rank is not already the cutie's maximum. Otherwise the
		// committed display stays as it was drawn.
		if ( noewLoveRank != null && diff >= upper && !noewLoveRank.isMax(cutie.cutieId)) {
            LoveRankData next = noewLoveRank.GetNextRank();
            if ( next != null ) {
                PreviewData( cutie.cutieId, next );
            }
        }
        
        return diff;
    }

    public override void ResetPreview()
    {
        base.ResetPreview();

        LoveRankData loveRank = MasterDataManager.GetCutieLoveRank(_loveRankId);
        UpdateData( _cutieId, loveRank );
    }
}
