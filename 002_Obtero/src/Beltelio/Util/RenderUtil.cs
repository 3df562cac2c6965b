/*
 * Copies the current pixels of a RenderTexture into a new readable Texture2D. It makes the source
 * the active render target for ReadPixels, then restores the previous target.
 */
using UnityEngine;

namespace Beltelio.Util
{
	public static class RenderUtil
	{
		/// <summary>
		/// 静止画のTexture2Dインスタンスを生成する。
		/// </summary>
		/// <param name="source">元となるRenderTexture</param>
		/// <returns>静止画のTexture2Dインスタンス</returns>
		public static Texture2D CreateStaticTexture(RenderTexture source)
		{
			// Returns null when there is no allocated GPU resource to read.
			if(source == null || !source.IsCreated())
			{
				return null;
			}
			
			RenderTexture old = RenderTexture.active;

			RenderTexture.active = source;

			// Same size as the source, 32-bit ARGB, no mip maps, linear color space.
			Texture2D texture = new Texture2D(
				source.width,
				source.height,
				TextureFormat.ARGB32,
				false,
				true
			);
			texture.wrapMode = TextureWrapMode.Clamp;

			texture.ReadPixels(
				new Rect(0, 0, source.width, source.height),
				0, 0
			);

			// Apply uploads the read pixels so the texture can be drawn.
			texture.Apply();

			// The previous target is restored so later rendering is not redirected.
			RenderTexture.active = old;

			return texture;
		}
	}
}
