/*
 * Builds one stretch of the cycling stage and answers where its platforms lie. LoadStage places
 * the unit at startPosition along x, clones platform, heart, goods, obstacle, trigger and
 * decoration objects under it, and keeps the platform data. CyclingPlayer calls FindOne on each
 * unit in turn to find a platform under a landing point. Only platforms and hearts enter
 * _objectList, so Reset reaches only those, and Format empties both lists.
 */
using System.Collections.Generic;
using Obtero.Models.State;
using System;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;
using Obtero.Models.Data;

public class CyclingStageUnit : BaseScript
{
    [SerializeField]
    private CyclingPlatform _platformPrefab;

    [SerializeField]
    private CyclingHeart _heartPrefab;

    [SerializeField]
    private CyclingObstacle _obstaclePrefab;

    [SerializeField]
    private CyclingTrigger _triggerPrefab;

    [SerializeField]
    private CyclingDecoration _decorationPrefab;

    [SerializeField]
    private CyclingGoods _goodsPrefab;

    /// <summary>
    /// Platforms and hearts only, the objects Reset reaches.
    /// </summary>
    private List<CyclingObject> _objectList = new List<CyclingObject>();
    /// <summary>
    /// Platform data in x relative to this unit, the data FindOne searches.
    /// </summary>
    private List<CyclingPlatformData> _platformDataList = new List<CyclingPlatformData>();
    private Transform _cachedTransform;
    private float _startPosition;
    private CyclingController _controller ;

    public void LoadStage(CyclingController controller, float startPosition, CyclingStageUnitData unitData)
    {
        _controller = controller;
        CyclingState state = CyclingLogic.GetState();

        _cachedTransform = base.transform;
        _startPosition = startPosition;
        // The unit's origin sits at startPosition, and all child x values are relative to it.
        _cachedTransform.localPosition = new Vector3(_startPosition, 0, 0);

        // platformのリストを作成
        for (int i = 0; i < unitData.platformList.Count; i++)
        {
            CyclingPlatformData platform = unitData.platformList[i];
            CyclingPlatform cyclingPlatform = ObjectUtil.CloneGameObject(_platformPrefab, _cachedTransform);
            cyclingPlatform.name = "CyclingPlatform: " + i;
            cyclingPlatform.Setup(_controller, platform);
            _objectList.Add(cyclingPlatform);
        }

        // AddRange appends, so a unit loaded again without Format keeps its earlier platforms.
        _platformDataList.AddRange(unitData.platformList);

        // heartのリストを作成
        for (int i = 0; i < unitData.heartList.Count; i++)
        {
            CyclingStageHeartData heart = unitData.heartList[i];

            // A Rainbow heart becomes goods only when the terrain 5 entry is of Collection type;
            // otherwise it falls through to an ordinary heart.
            if (heart.type == CyclingStageHeartData.HeartType.Rainbow )
            {
                CyclingTerrainNormalData cyclingTerrainData = state.userCycling.cyclingTerrains[(int)CyclingTerrainNormalData.CyclingTerrainId.Terrain5];
                if (cyclingTerrainData.type == CyclingTerrainNormalData.Type.Collection )
                {
                    CyclingGoods goods = ObjectUtil.CloneGameObject(_goodsPrefab, _cachedTransform);
                    CyclingThingData data = new CyclingThingData();
                    data.type = CyclingThingData.Type.Goods;
                    data.position = heart.position;
                    int goodsId = state.GetGoodsItemId();
                    int goodsNum = 1;
                    // Goods count from the ratio: 2.5 gives 3, 1.5 or exactly 2 gives 2, and 1 or
                    // less gives 1.
                    if (state.loveCardRatioForGame > 2f)
                    {
                        goodsNum = 3;
                    }
                    else if (state.loveCardRatioForGame > 1f)
                    {
                        goodsNum = 2;
                    }
                    goods.name = "CyclingGoods";
                    goods.Setup(_controller, data,goodsId,goodsNum);
                    // Skips the heart; goods are not added to _objectList.
                    continue;
                }
            }

            CyclingHeart cyclingHeart = ObjectUtil.CloneGameObject(_heartPrefab, _cachedTransform);
            cyclingHeart.name = "CyclingHeart: " + i ;
            // A new data object keeps the unit's heart entries unchanged; Normal becomes Gold, Big
            // becomes BigGold, and other types keep their type.
            if (state.isEnableGoldStageForGame)
            {
                CyclingStageHeartData data = new CyclingStageHeartData();
                data.position = heart.position;
                data.type = heart.type;
                if( heart.type == CyclingStageHeartData.HeartType.Normal )
                {
                    data.type = CyclingStageHeartData.HeartType.Gold;
                }
                else if( heart.type == CyclingStageHeartData.HeartType.Big)
                {
                    data.type = CyclingStageHeartData.HeartType.BigGold;;
                }
                heart = data;
            }
            // The cast drops the fraction, so a ratio of 1.9 passes 1.
            cyclingHeart.Setup(_controller, heart,(int)state.loveCardRatioForGame);
            _objectList.Add(cyclingHeart);
        }

        // thingのリストを作成
        for (int i = 0; i < unitData.thingList.Count; i++)
        {
            CyclingThingData thing = unitData.thingList[i];
            switch (thing.type)
            {
                case CyclingThingData.Type.Obstacle:
                    {
                        CyclingObstacle obstacle = ObjectUtil.CloneGameObject(_obstaclePrefab, _cachedTransform);
                        obstacle.name = "CyclingObstacle: " + i;
                        // Every obstacle takes its penalty ratio from the shared state.
                        float ratio = state.cyclingInfo.obstaclePenaltyRatio;
                        obstacle.Setup(_controller, thing, ratio);
                    }
                    break;
                case CyclingThingData.Type.Trigger:
                    {
                        CyclingTrigger trigger = ObjectUtil.CloneGameObject(_triggerPrefab, _cachedTransform);
                        trigger.name = "CyclingTrigger: " + i;
                        trigger.Setup(_controller, thing);
                    }
                    break;
                // Three decoration types share one prefab; thing types not listed here create
                // nothing.
                case CyclingThingData.Type.Grass:
                case CyclingThingData.Type.Guardrail:
                case CyclingThingData.Type.Bikesignal:
                    {
                        CyclingDecoration decoration = ObjectUtil.CloneGameObject(_decorationPrefab, _cachedTransform);
                        decoration.name = "CyclingDecoration: " + i;
                        decoration.Setup(_controller, thing);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the unit's start and the controller offset to each platform's edges and returns the
    /// first platform in list order of the type whose span [l, r) holds position. Example: start
    /// 1000, offset -900, left 50, right 300 give l 150 and r 400; position 200 matches and
    /// rightPosition becomes 1300, without the offset, which CheckJumpDown adds back at its current
    /// value. On false, rightPosition is left untouched.
    /// </summary>
    public bool FindOne(CyclingPlatformData.PlatformType type, float position, ref float rightPosition)
    {
        float offset = _startPosition + _controller.offset;
        for (int i = 0; i < _platformDataList.Count; i++)
        {
            CyclingPlatformData platform = _platformDataList[i];
            float l = platform.left + offset;
            float r = platform.right + offset;

            if (platform.platformType == type && l <= position && position < r)
            {
                rightPosition = platform.right + _startPosition;
                return true;
            }
        }

        return false;
    }

    public void Reset()
    {
        foreach (CyclingObject cyclingObject in _objectList)
        {
            cyclingObject.Reset();
        }
    }

    /// <summary>
    /// Clears both lists so the unit can be loaded again from scratch.
    /// </summary>
    public override void Format()
    {
        base.Format();
        Debug.Log("Stage Format");
        _platformDataList.Clear();
        _objectList.Clear();
    }
}
