/*
 * Helpers for Unity transforms: resetting and cloning objects under a parent, gathering renderer
 * bounds and active state over a hierarchy, finding a widget pivot through NGUI bounds, building a
 * scene path, and listing components under an active object. The recursive helpers walk children
 * depth first and visit every descendant.
 */
using UnityEngine;
using System;

namespace Beltelio.Util
{
	/// <summary>
	/// オブジェクト操作関連のユーティリティ関数群
	/// </summary>
	public static class ObjectUtil
	{
		/// <summary>
		/// オブジェクトを初期化する
		/// </summary>
		public static void Initialize(Transform transform, Transform parent = null)
		{
			// Local position, rotation and scale are reset after parenting, so the object ends up
			// exactly at the parent's origin whatever its old world pose.
			if (parent != null)
				transform.parent = parent;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// GameObjecをクローンする
		/// </summary>
		public static GameObject CloneGameObject(this GameObject prefab, Transform parent = null)
		{
			GameObject g = GameObject.Instantiate(prefab) as GameObject;
			if (parent != null)
			{
				g.transform.parent = parent;
			}
			else
			{
				// Without a parent argument, the clone becomes a sibling of the prefab.
				g.transform.parent = prefab.transform.parent;
			}

			// Local values are copied after parenting so the clone sits where the prefab sits
			// relative to its own parent, even when the new parent differs.
			g.transform.localPosition = prefab.transform.localPosition;
			g.transform.localRotation = prefab.transform.localRotation;
			g.transform.localScale = prefab.transform.localScale;

			return g;
		}

		/// <summary>
		/// Componentをクローンする
		/// </summary>
		public static T CloneGameObject<T>(this T prefab, Transform parent = null) where T : Component
		{
			GameObject g = CloneGameObject(prefab.gameObject, parent);
			// Clones the component's whole GameObject and returns the first T found on the clone's
			// root object.
			return g.GetComponent<T>();
		}

		/// <summary>
		/// 子のBoundも含めてGameObject全体のBoundを取る
		/// </summary>
		public static bool GetBoundWithChildren(Transform transform, ref Bounds pBound, ref bool encapsulate)
		{
			Bounds _AllBounds = new Bounds();
			bool _alreadyFound = false;
			// encapsulate also means "pBound already holds something": the first renderer found
			// overwrites pBound and sets the flag, and later renderers grow it. Pass false to
			// start fresh. Example: a root box of (0,0,0)-(1,1,1) and a child box of
			// (2,0,0)-(3,1,1) give (0,0,0)-(3,1,1).
			if (transform.gameObject.GetComponent<Renderer>() != null)
			{
				// Renderer.bounds is the world-space axis-aligned box, so the result is in world
				// space.
				_AllBounds = transform.gameObject.GetComponent<Renderer>().bounds;

				if (encapsulate)
				{
					pBound.Encapsulate(_AllBounds.min);
					pBound.Encapsulate(_AllBounds.max);
				}
				else
				{
					pBound.min = _AllBounds.min;
					pBound.max = _AllBounds.max;
					encapsulate = true;
				}
				_alreadyFound = true;
			}

			foreach (Transform child in transform)
			{
				// The recursion shares pBound and encapsulate by ref, so every level adds to one
				// box; the return value tells whether this subtree has any renderer.
				if (GetBoundWithChildren(child, ref pBound, ref encapsulate)) _alreadyFound = true;
			}

			return _alreadyFound;
		}

		/// <summary>
		/// 子以下、再帰でActive / InActive に設定する
		/// </summary>
		public static void SetActiveRecursively(Transform trans, bool isActive)
		{
			// Only objects whose own flag differs are changed, but the walk still descends into
			// every child.
			if (trans.gameObject.activeSelf != isActive)
			{
				trans.gameObject.SetActive(isActive);
			}
			for (int i = 0; i < trans.childCount; i++)
			{
				Transform child = trans.GetChild(i);
				SetActiveRecursively(child, isActive);
			}
		}

		/// <summary>
		/// ピボットを取得する
		/// 親から見たローカルポジションを返す
		/// </summary>
		public static Vector3 GetPivotPosition(Transform trans, UIWidget.Pivot pivot, bool considerInactive = false)
		{
			// Bounds are measured in the parent's space so the returned point is comparable with
			// trans.localPosition; a root object is measured against itself.
			Transform relative = trans.parent != null ? trans.parent : trans;
			var a = NGUIMath.CalculateRelativeWidgetBounds(relative, trans, considerInactive);
			var boundsCenter = a.center;
			var localPosition = trans.localPosition;
			// Center replaces all three coordinates; edge pivots replace only x or y and keep the
			// rest of localPosition. Example: with center (10,20) and size (100,40), Top sets y =
			// 40, and TopLeft gives x = -40, y = 40. Pivots not listed return localPosition
			// unchanged.
			switch (pivot)
			{
				case UIWidget.Pivot.Center:
					localPosition = boundsCenter;
					break;
				case UIWidget.Pivot.Top:
					localPosition.y = boundsCenter.y + a.size.y / 2;
					break;
				case UIWidget.Pivot.Bottom:
					localPosition.y = boundsCenter.y - a.size.y / 2;
					break;
				case UIWidget.Pivot.Left:
					localPosition.x = boundsCenter.x - a.size.x / 2;
					break;
				case UIWidget.Pivot.Right:
					localPosition.x = boundsCenter.x + a.size.x / 2;
					break;
				case UIWidget.Pivot.TopLeft:
					localPosition.y = boundsCenter.y + a.size.y / 2;
					localPosition.x = boundsCenter.x - a.size.x / 2;
					break;
				case UIWidget.Pivot.TopRight:
					localPosition.y = boundsCenter.y + a.size.y / 2;
					localPosition.x = boundsCenter.x + a.size.x / 2;
					break;
				case UIWidget.Pivot.BottomLeft:
					localPosition.y = boundsCenter.y - a.size.y / 2;
					localPosition.x = boundsCenter.x - a.size.x / 2;
					break;
				case UIWidget.Pivot.BottomRight:
					localPosition.y = boundsCenter.y - a.size.y / 2;
					localPosition.x = boundsCenter.x + a.size.x / 2;
					break;
				default:
					break;
			}
			return localPosition;
		}

		/// <summary>
		/// オブジェクトのフルパスを取る
		/// </summary>
		/// <param name="obj">フルパスを調べるゲームオブジェクト</param>
		/// <returns>フルパス</returns>
		public static string GetFullPath(GameObject obj)
		{
			// Unity's equality also treats destroyed objects as null, so those return an empty
			// string too.
			if (obj == null)
			{
				Debug.LogWarning("GetFullPath(): obj is null");
				return string.Empty;
			}
			String path = obj.name;
			// Each ancestor name is put in front, giving for example "/Root/Panel/Button".
			for (Transform parent = obj.transform.parent; parent != null; parent = parent.parent)
			{
				path = parent.name + "/" + path;
			}

			path = "/" + path;
			return path;
		}

		/// <summary>
		/// アクティブなオブジェクトからコンポーネントを検索する。
		/// 引数のオブジェクトが非アクティブの場合は空を返す。
		/// </summary>
		public static T[] GetActiveComponentsInChildren<T>(GameObject gameObject) where T : Component
		{
			// Without the include-inactive flag, GetComponentsInChildren also skips inactive
			// children.
			return gameObject != null && gameObject.activeInHierarchy ? gameObject.GetComponentsInChildren<T>() : new T[0];
		}
	}
}
