/*
 * Player entity carrying its enabled skills as a list of integers.
 */
using System.Collections.Generic;

namespace Obtero.Models.Data
{
    public interface EnabledSkillPlayerEntity
    {
        List<int> enabledSkill { get; set; }
    }
}
