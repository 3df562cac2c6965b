/*
 * Helpers that load textures and sprite atlases from asset bundles into UI widgets. Each widget is
 * paired with an asset context through Use, which wraps both in a ContextualObject. The contextual
 * Show overloads check that wrapper and start the load. A ThenSetTo continuation then assigns the
 * loaded result and enables or disables the widget depending on whether anything usable arrived.
 * Unless a caller supplies a context, it comes from the current scene. Thumbnails for some item
 * categories are handed to ThumbnailAtlasManager instead of being loaded here.
 */
using System;
using Beltelio;
using Beltelio.Assets;
using Obtero.Models.Data;
using UnityEngine;

namespace Obtero.Assets
{
	internal static class UIAssetBundleExtensions
	{
		/// <summary>
		/// Resolves the SceneManager singleton so the extension methods without a context argument
		/// all share one context lookup.
		/// </summary>
		static Beltelio.Assets.IContext GetCurrentSceneContext ()
		{
			return GetCurrentSceneContext(Singleton<SceneManager>.Instance);
		}	//	GetCurrentSceneContext

		public static Beltelio.Assets.IContext GetCurrentSceneContext (this SceneManager sceneManager)
		{
			Beltelio.Assets.IContext context = null;
			// A scene that is still loading wins over the current main scene. If both are null, no
			// scene lookup is attempted.
			var sceneType = sceneManager.currentLoadingScene ?? sceneManager.currentMainScene;
			if (sceneType != null)
			{
				context = sceneManager.GetScene(sceneType);
			}

			// Falls back to the manager's Cache context both when there is no scene type and when
			// GetScene returns null, so the result is never left null by this method.
			if (context == null)
			{
				context = Beltelio.Assets.AssetBundleManager.GetContext(Beltelio.Assets.AssetBundleLoadOptions.Cache);
			}

			return context;
		}	//	GetCurrentSceneContext (SceneManager)

		/// <summary>
		/// The script argument is not read; the context always comes from the current scene.
		/// </summary>
		public static Beltelio.Assets.IContext GetContext (this Beltelio.Scene.BaseScript script)
		{
			return GetCurrentSceneContext();
		}	//	GetContext

		public static Operation Show (this UITexture texture, string assetBundleName, string textureName)
		{
			if (texture == null)
			{
				throw new ArgumentNullException("texture");
			}

			// Wraps the texture with the current scene context and delegates to the contextual
			// overload, which performs the null checks on the context and value.
			return texture.Use(GetCurrentSceneContext()).Show(assetBundleName, textureName);
		}	//	Show

		public static Operation Show (this IContextual<UITexture> contextualTexture, string assetBundleName, string textureName)
		{
			VerifyContextualObject(contextualTexture);

			var context = contextualTexture.Context;
			var texture = contextualTexture.Value;
			return context.BeginLoad<Texture2D>(assetBundleName, textureName).ThenSetTo(texture);
		}	//	Show

		public static Operation Show (this UISprite sprite, ItemData item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return sprite.Show(item.category, item.type, item.GetImageNumber());
		}	//	Show

		/// <summary>
		/// The four listed categories get their thumbnails from ThumbnailAtlasManager. Every other
		/// category derives both the bundle asset and the sprite name from the image number and
		/// loads through the current scene context.
		/// </summary>
		public static Operation Show(this UISprite sprite, ItemData.Category itemCategory, ItemBase.ItemType itemType, int imageNumber)
		{
			switch (itemCategory)
			{
			case ItemData.Category.GameItem:
			case ItemData.Category.CollectionItem:
			case ItemData.Category.AvatarItem:
			case ItemData.Category.GachaTicket:
				return Singleton<ThumbnailAtlasManager>.Instance.Show(sprite, itemCategory, itemType, imageNumber);

			default:
				var asset = AssetInfo.GetThumbAssetInfo(itemCategory, itemType, imageNumber);
				string spriteName = SpriteNameUtil.GetItemThumbName(imageNumber);
				return sprite.Use(GetCurrentSceneContext()).Show(asset, spriteName);
			}
		}	//	Show

		public static Operation Show (this UISprite sprite, ShopMultiItemLargeData shopMultiItem)
		{
			if (shopMultiItem == null)
			{
				throw new ArgumentNullException("shopMultiItem");
			}

			return Singleton<ThumbnailAtlasManager>.Instance.Show(sprite, shopMultiItem);
		}	//	Show (for UIAtlas)

		/// <summary>
		/// Unpacks the AssetInfo so its asset name is used as the atlas name in the bundle load.
		/// </summary>
		static Operation Show(this IContextual<UISprite> contextualSprite, AssetInfo asset, string spriteName)
		{
			VerifyContextualObject(contextualSprite);

			return contextualSprite.Show(asset.AssetBundleName, asset.AssetName, spriteName);
		}	//	Show

		public static Operation ShowIcon(this UISprite sprite, ItemData item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			var asset = AssetInfo.GetItemIconAssetInfo();
			string spriteName = SpriteNameUtil.GetItemIconName(item.GetImageNumber());
			return sprite.Use(GetCurrentSceneContext()).Show(asset, spriteName);
		}	//	ShowIcon

		public static Operation Show(this UISprite sprite, FishLargeData fishData, bool openMouse = false)
		{
			var asset = AssetInfo.FromFish(fishData);
			var spriteName = openMouse ? "fish_open_mouse" : "fish";
			// The sprite name is picked by openMouse. MakePixelPerfect is chained as a
			// continuation so it runs after the atlas has been assigned.
			return sprite.Show(asset.AssetBundleName, asset.AssetName, spriteName)
				.ContinueWith(op => sprite.MakePixelPerfect());
		}	//	Show (by fishData)

		public static Operation Show (this UISprite sprite, string assetBundleName, string atlasName, string spriteName)
		{
			if (sprite == null)
			{
				throw new ArgumentNullException("sprite");
			}

			return sprite.Use(GetCurrentSceneContext()).Show(assetBundleName, atlasName, spriteName);
		}	//	Show

		public static Operation Show (this IContextual<UISprite> contextualSprite, string assetBundleName, string atlasName, string spriteName)
		{
			VerifyContextualObject(contextualSprite);

			var context = contextualSprite.Context;
			var sprite = contextualSprite.Value;
			return context.BeginLoad<UIAtlas>(assetBundleName, atlasName).ThenSetTo(sprite, spriteName);
		}	//	Show

		/// <summary>
		/// Both Use overloads build the same wrapper and only differ in argument order. Nulls are
		/// not rejected here but later by VerifyContextualObject.
		/// </summary>
		public static IContextual<TWidget> Use<TWidget> (this TWidget widget, Beltelio.Assets.IContext context) where TWidget : UIWidget
		{
			return new ContextualObject<TWidget>(context, widget);
		}	//	Use

		public static IContextual<TWidget> Use<TWidget> (this Beltelio.Assets.IContext context, TWidget widget) where TWidget : UIWidget
		{
			return new ContextualObject<TWidget>(context, widget);
		}	//	Use

		public static Operation<Texture2D> ThenSetTo (this Operation<Texture2D> load, UITexture texture)
		{
			return load.ContinueWith(op =>
			{
				// The widget may have been destroyed while the load was pending; Unity's null
				// comparison then returns true and nothing is changed.
				if (texture == null)
				{
					return;
				}

				texture.mainTexture = op.Result;

				// A null result hides the widget instead of showing it without a texture.
				if (texture.mainTexture != null)
				{
					texture.enabled = true;
				}
				else
				{
					texture.enabled = false;
				}
			});
		}	//	ThenSetTo

		public static Operation<UIAtlas> ThenSetTo (this Operation<UIAtlas> load, UISprite sprite, string withName)
		{
			return load.ContinueWith(op =>
			{
				if (sprite == null)
				{
					return;
				}

				sprite.atlas = op.Result;
				// The name is assigned even when the atlas is null, so the sprite keeps the
				// requested name.
				sprite.spriteName = withName;

				// Visible only if the atlas loaded and actually contains the named sprite. For
				// example, a loaded atlas lacking "fish_open_mouse" leaves the sprite disabled.
				if (sprite.atlas != null && sprite.atlas.GetSprite(withName) != null)
				{
					sprite.enabled = true;
				}
				else
				{
					sprite.enabled = false;
				}
			});
		}	//	ThenSetTo

		/// <summary>
		/// Checks the wrapper, then its context, then its value, and the exception's parameter name
		/// tells which one was null.
		/// </summary>
		static void VerifyContextualObject<T> (IContextual<T> contextual) where T : class
		{
			if (contextual == null)
			{
				throw new ArgumentNullException("contextual");
			}

			if (contextual.Context == null)
			{
				throw new ArgumentNullException("contextual.Context");
			}

			if (contextual.Value  == null)
			{
				throw new ArgumentNullException("contextual.Value");
			}
		}	//	VerifyContextualObject
	}	//	static class UIAssetBundleExtensions
}	//	namespace Obtero.Assets
