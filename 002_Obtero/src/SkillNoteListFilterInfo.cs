/*
 * Holds the skill note list's three filter criteria: personality, learned state and skill name.
 * Each one means "no filter" at its default, which is FilterType.All or an empty string. GetList
 * keeps only the notes that pass every criterion, and Clone gives the settings windows an
 * independent copy to edit.
 */
using System.Collections.Generic;
using System.Linq;
using static Obtero.Const;
using Obtero.Models.Data;

// フィルタリング情報.
public class SKillNoteListFilterInfo
{
    public SKillNoteListFilterInfo()
    {
        personalityFilter = FilterType.All;
        leaningFilter = FilterType.All;
        skillNameFilter = string.Empty;
    }

    // 性格.
    public FilterType personalityFilter { get; set; }
    // 習得.
    public FilterType leaningFilter { get; set; }
    // 短冊名.
    public string skillNameFilter { get; set; }

    /// <summary>
    /// True as soon as any one criterion differs from its default.
    /// </summary>
    public bool isFiltered
    {
        get
        {
            if (personalityFilter != FilterType.All)
            {
                return true;
            }
            if (leaningFilter != FilterType.All)
            {
                return true;
            }
            if (skillNameFilter != string.Empty)
            {
                return true;
            }
            return false;
        }
    }

    public SKillNoteListFilterInfo Clone()
    {
        var info = new SKillNoteListFilterInfo
        {
            personalityFilter = personalityFilter,
            leaningFilter = leaningFilter,
            skillNameFilter = this.skillNameFilter
        };
        return info;
    }

    public List<UserSkillBookData> GetList(List<UserSkillBookData> skillNoteList)
    {
        if (skillNoteList == null)
        {
            return null;
        }
        // A null list yields null; an empty list or one with no matches yields an empty list.
        var list = skillNoteList.FindAll(note => IsFilterMatch(note));
        return list;
    }

    // フィルターの条件にマッチするかどうか.
    private bool IsFilterMatch(UserSkillBookData skillNote)
    {
        var isPersonality = IsFilterPersonality(skillNote);
        var isLeanining = IsFilterLeanining(skillNote);
        var isSkillName = IsFilterSkillName(skillNote);

        return isPersonality && isLeanining && isSkillName;
    }

    private bool IsFilterPersonality(UserSkillBookData skillNote)
    {
		if (personalityFilter == FilterType.All)
        {
            return true;
        }
        // Relies on each personality FilterType value having the same number as the matching
        // personalityId.
        return skillNote.personalityId == (int)personalityFilter;
    }

    private bool IsFilterLeanining(UserSkillBookData skillNote)
    {
        if (leaningFilter == FilterType.All)
        {
            return true;
        }

        // The player skill state is fetched on every call, which is once per note while the
        // learned filter is active.
        var playerSkillState = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();

        // A note counts as learned when the selected player has a skill from the same skill book
        // series.
        var skill = playerSkillState.selectedPlayer.playerSkills.Find(skill2 => skill2.skillBookSeriesId == skillNote.master.skillBookSeriesId);

		// 習得してるか.
		bool isGet = (skill != null);

        // Learned keeps the learned notes; any other non-All value keeps the unlearned ones.
        bool isShouldShow = (leaningFilter == FilterType.Learned) ? isGet : !isGet;
        return isShouldShow;
    }

    private bool IsFilterSkillName(UserSkillBookData skillNote)
    {
        if (skillNameFilter == string.Empty)
        {
            return true;
        }
        // Exact, case-sensitive comparison with the series name.
        return skillNameFilter == skillNote.master.GetSeriesData().name;
    }
}
