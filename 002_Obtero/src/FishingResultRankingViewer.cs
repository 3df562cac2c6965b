/*
 * Fills one ranking panel with a term title sprite, a rank and a BP value. The sprite name is the
 * serialized prefix plus a suffix chosen by term number; term 1 picks the first suffix and any
 * later term the second.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class FishingResultRankingViewer : BaseScript
{
    [SerializeField]
    private UISprite _titleSprite;
    [SerializeField]
    private string _titlePrefix;
    [SerializeField]
    private NumberImage _rankNumber;
    [SerializeField]
    private NumberImage _bpNumber;

    private readonly string[] termSunfixs = new string[] { "first", "second" };


    public void Setup(int termNumber, long? rank, long? battlePoint)
    {
        // Clamped into the suffix array, so term 0 maps to the first suffix and term 3 to the
        // last.
        var suffixIndex = Mathf.Clamp(termNumber - 1, 0, termSunfixs.Length - 1);
        _titleSprite.spriteName = _titlePrefix + termSunfixs[suffixIndex];

        // A missing rank shows dashes, while a missing BP shows zero.
        var rankString = rank.HasValue ? rank.Value.ToString() : "---";
        _rankNumber.SetNumberFormat(rankString);

        var bpString = battlePoint.HasValue ? battlePoint.Value.ToString() : "0";
        _bpNumber.SetNumberFormat(bpString);
    }
}
