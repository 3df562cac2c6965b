/*
 * Spacer item in the yell battle timeline showing both team names and scores. SetUp casts its
 * param with as, so it needs a SpacerItemParam; any other type leaves item null. SpacerItemParam
 * stores the four values and passes the click value to ListItemParam with null as the second
 * argument.
 */
using UnityEngine;

public class GameYellBattleTimelineSpacerItem : ListItemBase
{
    [SerializeField] private UILabel _myTeamName;
    [SerializeField] private UILabel _enemyTeamName;
    [SerializeField] private NumberImage _myTeamScore;
    [SerializeField] private NumberImage _enemyTeamScore;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        var item = listItemParam as SpacerItemParam;
        _myTeamName.text = item.myTeamName;
        _enemyTeamName.text = item.enemyTeamName;
        _myTeamScore.SetNumber(item.myTeamScore);
        _enemyTeamScore.SetNumber(item.enemyTeamScore);
    }

    public class SpacerItemParam : ListItemParam
    {
        public SpacerItemParam(string myTeamName, string enemyTeamName, int myTeamScore, int enemyTeamScore, object valReturnWhenClick):base(valReturnWhenClick, null)
        {
            this.myTeamName    = myTeamName;
            this.enemyTeamName = enemyTeamName;
            this.myTeamScore   = myTeamScore;
            this.enemyTeamScore   = enemyTeamScore;
        }

        public int myTeamScore { get; set; }
        public int enemyTeamScore { get; set; }
        public string myTeamName { get; set; }
        public string enemyTeamName { get; set; }
    }
}
