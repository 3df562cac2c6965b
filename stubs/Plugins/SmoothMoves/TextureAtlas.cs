// Stand-in for SmoothMoves (outside code that can't be had here): an atlas of named textures.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	/// <summary>The atlas material and, per texture, its name, source path and UV rect (same order).</summary>
	public class TextureAtlas : ScriptableObject
	{
		// A blank atlas (missing art) draws on a blank material holding a blank texture.
		public Material material = new Material((Shader)null) { mainTexture = new Texture2D(2, 2) };
		public List<string> textureNames = new List<string>();
		public List<string> texturePaths = new List<string>();
		public List<Rect> uvs = new List<Rect>();
	}
}
