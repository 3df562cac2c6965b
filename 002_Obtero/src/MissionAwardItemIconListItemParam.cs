/*
 * Row param for award icons: the award data is both val and a typed property, and onSelect is
 * null, so clicking such a row calls nothing.
 */
using Obtero.Models.Data;

public class MissionAwardItemIconListItemParam : ListItemParam
{
    MissionAwardLargeData _missionAwardItemData;
    public MissionAwardLargeData missionAwardItemData { get { return _missionAwardItemData; } }
    
    public MissionAwardItemIconListItemParam(MissionAwardLargeData missionAwardItemData) : base(missionAwardItemData, null)
    {
        _missionAwardItemData = missionAwardItemData;
    }
}
