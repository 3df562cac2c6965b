/// <summary>
/// Localization keys of the skill removal screen, named as in the language files.
/// </summary>
public static class TextData
{
	/// <summary>
	/// Each constant's value is the same as its name, so the key looked up is the string itself.
	/// Renaming a constant alone keeps lookups working, but changing its value changes the key that
	/// is asked for.
	/// </summary>
	public static class ID
	{
		public const string header_training_remove_skill = "header_training_remove_skill";
		public const string training_skill_remove_message = "training_skill_remove_message";
		public const string training_skill_remove_not_enough_item_message = "training_skill_remove_not_enough_item_message";
		public const string training_skill_remove_not_enough_item_title = "training_skill_remove_not_enough_item_title";
		public const string training_skill_remove_success_message = "training_skill_remove_success_message";
		public const string training_skill_remove_success_title = "training_skill_remove_success_title";
		public const string training_skill_remove_title = "training_skill_remove_title";
		public const string training_skill_serif_remove_note = "training_skill_serif_remove_note";
		public const string training_skill_serif_select_decide = "training_skill_serif_select_decide";
	}
}
