/*
 * Static tuning for the snowball fight. Setup caches the mini game difficulty; the getters then
 * draw random timings, a throw location, a fake level and a throw motion, or look up damage
 * multipliers for the cached difficulty. Setup must run before GetMotion or the point getters.
 * Until it does, the difficulty is 0: GetMotion returns Normal unless the draw is exactly 0, and
 * the point getters fall back to the very easy table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;

public class MiniGameSnowBallFightResultDefinition
{
    /// <summary>
    /// Several ranges have min equal to max, and Unity's float Range then returns that value; e.g.
    /// GetInterval gives 0.6.
    /// </summary>
    private static float _intervalMin = 0.6f;
    private static float _intervalMax = 0.6f;

    private static float _leapUpTimeMin = 0.2f;
    private static float _leapUpTimeMax = 0.2f;

    private static float _waitTimeServantMin = 0.2f;
    private static float _waitTimeServantMax = 0.2f;

    private static float _waitTimeRivalMin = 1.2f;
    private static float _waitTimeRivalMax = 1.8f;

    /// <summary>
    /// Integer Range excludes the max, so 0 to 3 yields 0, 1 or 2: LeftTop, RightTop or Center.
    /// </summary>
    private static int _locationMin = 0;
    private static int _locationMax = 3;

    /// <summary>
    /// With equal bounds the integer Range returns 4, which is Fake.VeryHard.
    /// </summary>
    private static int _fakeMin = 4;
    private static int _fakeMax = 4;

    /// <summary>
    /// Indices into the point lists, whose order is Good, Excellent, Miss.
    /// </summary>
    private const int _excellentIndex = 1;
    private const int _goodIndex = 0;
    private const int _missIndex = 2;

    public enum Location
    {
        LeftTop,
        RightTop,
        Center,
    }

    public enum Motion
    {
        Normal,
        Over
    }

    public enum Fake
    {
        VeryEasy,
        Easy,
        Normal,
        Hard,
        VeryHard,
    }

    private static int _difficulty;

    // ダメージ乗数
    // Good, Excellent ,Miss
    private static List<float> _veryEasyPoints = new List<float> { 1f, 1.7f, 2f };
    private static List<float> _easyPoints = new List<float> { 1f, 1.8f, 2f };
    private static List<float> _normalPoints = new List<float> { 1.1f, 1.85f, 2f };
    private static List<float> _hardPoints = new List<float> { 1.3f, 1.9f, 2f };
    private static List<float> _veryHardPoints = new List<float> { 1.5f, 1.95f, 2f };
    private static List<float> _extreamPoints = new List<float> { 1.7f, 1.95f, 2f };

    public static void Setup()
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        _difficulty = state.miniGame.difficulty;
    }

    public static float GetInterval()
    {
        return UnityEngine.Random.Range(_intervalMin, _intervalMax);
    }

    public static float GetLeapUpTime()
    {
        return UnityEngine.Random.Range(_leapUpTimeMin, _leapUpTimeMax);
    }

    public static float GetWaitServantTime()
    {
        return UnityEngine.Random.Range(_waitTimeServantMin, _waitTimeServantMax);
    }

    public static float GetWaitRivalTime()
    {
        return UnityEngine.Random.Range(_waitTimeRivalMin, _waitTimeRivalMax);
    }

    public static Location GetLocation()
    {
        return (Location)UnityEngine.Random.Range(_locationMin, _locationMax);
    }

    public static Motion GetMotion()
    {
        // Float Range includes both ends.
        float random = UnityEngine.Random.Range(0f, 1f);
        float rate = 0f;

        // overがくる確率
        switch (_difficulty)
        {
            case 1:
                rate = 0f;
                break;
            case 2:
                rate = 0.05f;
                break;
            case 3:
                rate = 0.2f;
                break;
            case 4:
                rate = 0.4f;
                break;
            case 5:
                rate = 0.5f;
                break;
            case 6:
                rate = 0.5f;
                break;
        }

        // Over is chosen when the draw is at or below the rate; e.g. difficulty 4 gives rate 0.4,
        // so a draw of 0.3 is Over and 0.55 is Normal. Difficulties outside 1 to 6 keep rate 0.
        if (random > rate)
        {
            return Motion.Normal;
        }
        else
        {
            return Motion.Over;
        }
    }

    public static Fake GetFake()
    {
        return (Fake)UnityEngine.Random.Range(_fakeMin, _fakeMax);
    }

    public static float GetExcellentPoint()
    {
        return GetPoint(_excellentIndex);
    }

    public static float GetGoodPoint()
    {
        return GetPoint(_goodIndex);
    }

    public static float GetMissPoint()
    {
        return GetPoint(_missIndex);
    }

    private static float GetPoint(int index)
    {
        // E.g. difficulty 3 with the Excellent index reads _normalPoints[1] = 1.85; unknown
        // difficulties use the very easy table.
        switch (_difficulty)
        {
            case 1:
                return _veryEasyPoints[index];
            case 2:
                return _easyPoints[index];
            case 3:
                return _normalPoints[index];
            case 4:
                return _hardPoints[index];
            case 5:
                return _veryHardPoints[index];
            case 6:
                return _extreamPoints[index];
            default:
                return _veryEasyPoints[index];
        }
    }

    /// <summary>
    /// Seconds of wait per motion: Over waits 1.3, and Normal or anything else waits 1.1.
    /// </summary>
    public static float GetWaitTimeByMotion(Motion motion)
    {
        switch (motion)
        {
            case Motion.Over:
                return 1.3f;
            case Motion.Normal:
                return 1.1f;
            default:
                return 1.1f;
        }
    }
}
