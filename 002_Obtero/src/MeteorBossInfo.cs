/*
 * Holds boss battle data read from JSON, plus a weak-point cell that is made on the client and
 * kept out of serialization.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

[Serializable]
public class MeteorBossInfo
{
    public string token { get; set; }

    public UserMeteorBossData userBoss { get; set; }

    public int bossBattleDummyMks { get; set; }

    /// <summary>
    /// Created on first read and reused after that; JsonIgnore keeps it out of JSON.
    /// </summary>
    [JsonIgnore]
    public WeakPoint weakness
    {
        get
        {
            if (_weakPoint == null)
            {
                _weakPoint = new WeakPoint();
            }

            return _weakPoint;
        }
    }

    WeakPoint _weakPoint;

    public class WeakPoint
    {
        public int x { get; set; }
        public int y { get; set; }

        public int attackableCount { get; set; }

        public WeakPoint()
        {
            Reset();
        }

        /// <summary>
        /// Zeroes attackableCount and picks x from 0 to xLength - 1 and y from 0 to yLength - 1.
        /// </summary>
        public void Reset()
        {
            this.attackableCount = 0;

            var rand = new Random();
            this.x = rand.Next(MeteorItemController.xLength);
            this.y = rand.Next(MeteorItemController.yLength);
        }
    }
}
