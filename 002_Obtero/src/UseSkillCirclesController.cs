/// <summary>The circles of the skill use effect, one look per skill level.</summary>
public class UseSkillCirclesController : UseSkillLevelEffectController
{
}
