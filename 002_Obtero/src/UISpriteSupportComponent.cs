/*
 * Editor helper for NGUI sprites that also runs in edit mode. Ticking changeAtlas or
 * makePixelPerfect in the inspector makes the next Update walk this transform and all its
 * descendants. For every UISprite found, it either assigns atlas or calls MakePixelPerfect. Each
 * flag is reset after its action, so a tick triggers one pass.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
/// <summary>
/// NGUI用。UISpriteの補助クラス
/// </summary>
public class UISpriteSupportComponent : MonoBehaviour {
    public UIAtlas atlas;
    public bool changeAtlas;
    public bool makePixelPerfect;
    private void Update() {
        if (changeAtlas) {
            ChangeAtlasAll();
            changeAtlas = false;
        }
        if (makePixelPerfect) {
            MakePixelPerfectAll();
            makePixelPerfect = false;
        }
    }

    /// <summary>
    /// UISpriteのアトラスを全てこのコンポーネント内で設定されたatlasに置き換える
    /// </summary>
    public void ChangeAtlasAll() {
        List<UISprite> a = new List<UISprite>();
        // The search includes this object itself, so a UISprite on the root is changed too.
        foreach (UISprite s in GetChildrenByComponent<UISprite>(transform, a)) {
            s.atlas = atlas;
        }
    }
    /// <summary>
    /// 全てのUISpriteがもつMakePixelPerfectを実行する
    /// </summary>
    public void MakePixelPerfectAll() {
        List<UISprite> a = new List<UISprite>();
        foreach (UISprite s in GetChildrenByComponent<UISprite>(transform, a)) {
            s.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 与えたTransformが持つ子供の中から、指定したコンポーネントを持つものを検出する
    /// </summary>
    /// <param name="obj">親</param>
    /// <param name="inFindComponents">リストを入れ込むための箱</param>
    private List<T> GetChildrenByComponent<T>(Transform obj, List<T> inFindComponents) where T : Component {
        // A depth-first search that adds into the list passed in and returns that same list.
        // Enumerating a Transform covers inactive children as well, so hidden sprites are
        // included.
        if (obj != null) {
            //コンポーネント発見
            T foundComponent = obj.GetComponent<T>();
            if (foundComponent != null) {
                inFindComponents.Add(foundComponent);
            }
            //子要素
            foreach (Transform child in obj.transform) {
                GetChildrenByComponent<T>(child, inFindComponents);
            }
        }
        return inFindComponents;
    }
}
