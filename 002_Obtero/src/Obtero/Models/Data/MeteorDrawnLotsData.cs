/*
 * Rolls the rewards a meteor gives. The bonus point, coin, ability and ball amounts are each a
 * uniform pick from the meteor's lists, and for boss, special boss, their fever variants and goods
 * meteors an item is picked from master data by weight. One overload draws every amount; the other
 * draws each one except the bonus point only when the odds data's Lot returns true. Fields that
 * are not drawn keep whatever they held before.
 */
namespace Obtero.Models.Data
{
    using System;
    using System.Collections.Generic;
    using Common;

    [Serializable]
    public class MeteorDrawnLotsData
    {
        public int bonusPoint { get { return _bonusPoint; } set { _bonusPoint = value; } }

        public int coin { get { return _coin; } set { _coin = value; } }

        public int ability { get { return _ability; } set { _ability = value; } }

        public MeteorDropItemData item { get { return _item; } set { _item = value; } }

        public int ball { get { return _ball; } set { _ball = value; } }

        int _bonusPoint;
        int _coin;
        int _ability;
        MeteorDropItemData _item;
        int _ball;

        /// <summary>
        /// The amounts come from one System.Random, while the item pick uses UnityEngine.Random.
        /// </summary>
        public void DrawLots(MeteorData meteorData)
        {
            var rand = new Random();
            this._bonusPoint = DrawLots(rand, meteorData.bonusPoints);
            this._coin = DrawLots(rand, meteorData.coins);
            this._ability = DrawLots(rand, meteorData.abilities);
            this._ball = DrawLots(rand, meteorData.balls);

            switch (meteorData.subType)
            {
                case MeteorData.MeteorSubType.Boss:
                case MeteorData.MeteorSubType.BossFever:
                case MeteorData.MeteorSubType.SpecialBoss:
                case MeteorData.MeteorSubType.SpecialBossFever:
                case MeteorData.MeteorSubType.Goods:
                    // Weighted pick example: weights 5, 3 and 2 sum to 10, and Range(0, 10) yields
                    // 0 to 9; a roll of 7 fails the first item (7 < 5 is false), drops to 2, and
                    // lands on the second (2 < 3).
                    var itemList = MasterDataManager.GetMeteorDropItemsByMeteorId(meteorData.id);
                    var summaryWeight = 0;

                    for (var i = 0; i < itemList.Count; i++)
                    {
                        summaryWeight += itemList[i].weight;
                    }

                    MeteorDropItemData item = null;

                    // With an empty list the sum is 0, Range(0, 0) returns 0, no item matches, and
                    // _item keeps its previous value.
                    var count = UnityEngine.Random.Range(0, summaryWeight);

                    for (var i = 0; i < itemList.Count; i++)
                    {
                        var drop = itemList[i];
                        if (count < drop.weight)
                        {
                            item = drop;
                            break;
                        }

                        count -= drop.weight;
                    }

                    if (item != null)
                    {
                        this._item = item;
                    }
                    break;
            }
        }

        /// <summary>
        /// The bonus point is always drawn; each other reward, the item included, is drawn only
        /// when its Lot check passes, so a failed check leaves that field unchanged.
        /// </summary>
        public void DrawLots(MeteorData meteorData, MeteorDropOddsData oddsData)
        {
            var rand = new Random();
            this._bonusPoint = DrawLots(rand, meteorData.bonusPoints);

            if (oddsData.Lot(oddsData.coinDropOdds))
            {
                this._coin = DrawLots(rand, meteorData.coins);
            }

            if (oddsData.Lot(oddsData.abilityDropOdds))
            {
                this._ability = DrawLots(rand, meteorData.abilities);
            }

            if (oddsData.Lot(oddsData.ballDropOdds))
            {
                this._ball = DrawLots(rand, meteorData.balls);
            }

            if (oddsData.Lot(oddsData.itemDropOdds))
            {
                switch (meteorData.subType)
                {
                    case MeteorData.MeteorSubType.Boss:
                    case MeteorData.MeteorSubType.BossFever:
                    case MeteorData.MeteorSubType.SpecialBoss:
                    case MeteorData.MeteorSubType.SpecialBossFever:
                    case MeteorData.MeteorSubType.Goods:
                        var itemList = MasterDataManager.GetMeteorDropItemsByMeteorId(meteorData.id);
                        var summaryWeight = 0;

                        for (var i = 0; i < itemList.Count; i++)
                        {
                            summaryWeight += itemList[i].weight;
                        }

                        MeteorDropItemData item = null;

                        // The same weighted pick as in the other overload.
                        var count = UnityEngine.Random.Range(0, summaryWeight);
                        
                        for (var i = 0; i < itemList.Count; i++)
                        {
                            var drop = itemList[i];
                            if (count < drop.weight)
                            {
                                item = drop;
                                break;
                            }
                            
                            count -= drop.weight;
                        }
                        
                        if (item != null)
                        {
                            this._item = item;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a uniformly chosen element; for [10, 20, 30], Next(3) gives an index from 0 to
        /// 2. A null or empty list yields 0.
        /// </summary>
        private int DrawLots(System.Random rand, List<int> list)
        {
            if (list != null && list.Count > 0)
            {
                return list[rand.Next(list.Count)];
            }
            return 0;
        }
    }
}
