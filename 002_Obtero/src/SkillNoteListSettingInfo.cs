/*
 * Bundles a sort choice and a SKillNoteListFilterInfo for the skill note list. The settings
 * windows edit a Clone, so the caller's copy only changes through their change callback.
 */
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;

// ソート・フィルター情報.
public class SkillNoteListSettingInfo
{
    private SortUtil.SortInfo _sortInfo;
    private SKillNoteListFilterInfo _filterInfo;

    public SkillNoteListSettingInfo()
    {
        // The default is sorting by GetDate, descending, with no filters.
        _sortInfo = new SortUtil.SortInfo(SortType.GetDate, SortOrder.Descending);
        _filterInfo = new SKillNoteListFilterInfo();
    }

    public SkillNoteListSettingInfo(SortType type, SortOrder order)
    {
        _sortInfo = new SortUtil.SortInfo(type, order);
        _filterInfo = new SKillNoteListFilterInfo();
    }

    private SkillNoteListSettingInfo(SkillNoteListSettingInfo original)
    {
        // Deep copy: both parts are cloned, so edits to the copy never reach the original.
        _sortInfo = original._sortInfo.Clone();
        _filterInfo = original._filterInfo.Clone();
    }

    /// <summary>
    /// Returns the live object, not a copy.
    /// </summary>
    public SortUtil.SortInfo sortInfo { get { return _sortInfo;}}

    // ソートの種類.
    public SortType sortType
    {
        get { return _sortInfo.type; }
        set { _sortInfo.type = value; }
    }

    // ソートの順序.
    public SortOrder sortOrder
    {
        get { return _sortInfo.order; }
        set { _sortInfo.order = value; }
    }

    // フィルター情報
    public SKillNoteListFilterInfo filterInfo
    {
        get { return _filterInfo; }
        // The setter stores the given object as it is, without cloning.
        set { _filterInfo = value; }
    }

    // インスタンスのコピー.
    public SkillNoteListSettingInfo Clone()
    {
        return new SkillNoteListSettingInfo(this);
    }
}
