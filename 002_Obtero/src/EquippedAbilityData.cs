/*
 * Totals item ability values per ability, both raw and with each item's value capped at the
 * league's per-item maximum, for either a list of game items or a bat, glove and spike loadout.
 * Each constructor replaces a null league with one whose maximums are Int32.MaxValue, then passes
 * every item through Add, which updates all seven SumData totals at once. GetSumData then picks
 * one total by AbilityType.
 */
using System;
using Obtero.Models.Data;
using static Obtero.Const;

public class EquippedAbilityData
{
    /// <summary>
    /// Running sum for one ability: value adds the raw inputs, cappedValue adds each input limited
    /// to its own maximum, and isCapped stays true once any input exceeded its maximum.
    /// </summary>
    public class SumData
    {
        int _value;
        int _cappedValue;
        bool _isCapped;

        public SumData()
        {
        }

        public int value
        {
            get
            {
                return _value;
            }
        }

        public int cappedValue
        {
            get
            {
                return _cappedValue;
            }
        }

        public bool isCapped
        {
            get
            {
                return _isCapped;
            }
        }

        /// <summary>
        /// The cap applies to each added item, not to the total. Example: Add(5, 10) then Add(12,
        /// 10) gives value 17, cappedValue 15 and isCapped true; a value equal to its maximum is
        /// not capped.
        /// </summary>
        public void Add(int value, int maxValue)
        {
            _value += value;
            if (maxValue < value)
            {
                _cappedValue += maxValue;
                _isCapped = true;
            }
            else
            {
                _cappedValue += value;
            }
        }
    }


    private SumData _power = new SumData();
    private SumData _meet = new SumData();
    private SumData _fielding = new SumData();
    private SumData _run = new SumData();
    private SumData _velocity = new SumData();
    private SumData _control = new SumData();
    private SumData _breakingBall = new SumData();

    public EquippedAbilityData(EquippedUserGameItemData equippedUserGameItemData, LeagueMinimumData league)
    {
        league = CheckLeagueData(league);

        Add(equippedUserGameItemData.bat, league);
        Add(equippedUserGameItemData.glove, league);
        Add(equippedUserGameItemData.spike, league);
    }   

    public EquippedAbilityData(System.Collections.Generic.List<UserGameItemLargeData> userGameItems, LeagueMinimumData league)
    {
        league = CheckLeagueData(league);

        foreach (var eachItem in userGameItems)
        {
            Add(eachItem, league);
        }
    }

    public SumData power
    {
        get
        {
            return _power;
        }
    }

    public SumData meet
    {
        get
        {
            return _meet;
        }
    }

    public SumData fielding
    {
        get
        {
            return _fielding;
        }
    }

    public SumData run
    {
        get
        {
            return _run;
        }
    }

    public SumData velocity
    {
        get
        {
            return _velocity;
        }
    }

    public SumData control
    {
        get
        {
            return _control;
        }
    }

    public SumData breakingBall
    {
        get
        {
            return _breakingBall;
        }
    }

    /// <summary>
    /// With no league every maximum is Int32.MaxValue, which no int exceeds, so nothing is capped
    /// and cappedValue equals value.
    /// </summary>
    LeagueMinimumData CheckLeagueData(LeagueMinimumData league)
    {
        if(league == null)
        {
            league = new LeagueMinimumData();
            league.maxGameItemPower = Int32.MaxValue;
            league.maxGameItemMeet = Int32.MaxValue;
            league.maxGameItemFielding = Int32.MaxValue;
            league.maxGameItemRun = Int32.MaxValue;
            league.maxGameItemVelocity = Int32.MaxValue;
            league.maxGameItemControl = Int32.MaxValue;
            league.maxGameItemBreakingBall = Int32.MaxValue;
        }

        return league;
    }

    /// <summary>
    /// Each of the seven sums receives this item's value for that ability together with the
    /// league's matching maximum.
    /// </summary>
    private void Add(AbilityEntity ability, LeagueMinimumData league)
    {
        this.power.Add(ability.power, league.maxGameItemPower);
        this.meet.Add(ability.meet, league.maxGameItemMeet);
        this.fielding.Add(ability.fielding, league.maxGameItemFielding);
        this.run.Add(ability.run, league.maxGameItemRun);
        this.velocity.Add(ability.velocity, league.maxGameItemVelocity);
        this.control.Add(ability.control, league.maxGameItemControl);
        this.breakingBall.Add(ability.breakingBall, league.maxGameItemBreakingBall);
    }

    /// <summary>
    /// An AbilityType without a case yields a new, zeroed and uncapped SumData that is not stored,
    /// so adding to it changes none of the totals here.
    /// </summary>
    public SumData GetSumData(AbilityType abilityType)
    {
        switch (abilityType)
        {
            case AbilityType.Fielding:
                return fielding;
            case AbilityType.Power:
                return power;
            case AbilityType.Meet:
                return meet;
            case AbilityType.Run:
                return run;
            case AbilityType.Velocity:
                return velocity;
            case AbilityType.Control:
                return control;
            case AbilityType.BreakingBall:
                return breakingBall;
        }

        return new SumData();
    }
}
