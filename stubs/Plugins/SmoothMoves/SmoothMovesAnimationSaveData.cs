// Stand-in for SmoothMoves (outside code that can't be had here): the atlas lists a saved animation's keyframes are rebuilt with.
using System.Collections.Generic;

namespace SmoothMoves
{
	/// <summary>The atlases a saved animation's keyframes name, looked up by index in the same order.</summary>
	public static class SmoothMovesAnimationSaveData
	{
		public static List<string> atlasNameList = new List<string>();
		public static List<TextureAtlas> atlasList = new List<TextureAtlas>();
	}
}
