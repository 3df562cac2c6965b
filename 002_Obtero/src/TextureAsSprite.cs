using System;
using System.Collections;
using UnityEngine;


using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using System.Collections.Generic;

/// <summary>
/// テクスチャをスプライトとして表示するクラス。
/// アトラスなども作成したりするため、マテリアルやアトラスなどは個別で設定する必要はない。
/// </summary>

public class TextureAsSprite : BaseScript
{
    /// <summary>
    /// Created by CreateAtlasAndSprite on the first mainTexture assignment and reused after that.
    /// </summary>
    private UIAtlas _atlas;
    private UISprite _sprite;

    public int width
    {
        get
        {
            // Reads 0 while no sprite exists, and the setter below ignores writes then, so a size
            // set before a texture loads is lost.
            return (_sprite != null) ? _sprite.width : 0;
        }
        set
        {
            if(_sprite != null)
            {
                _sprite.width = value;
            }
        }
    }

    public int height
    {
        get
        {
            return (_sprite != null) ? _sprite.height : 0;
        }
        set
        {
            if(_sprite != null)
            {
                _sprite.height = value;
            }
        }
    }

    public UISprite sprite
    {
        get
        {
            return _sprite;
        }
    }

    public Texture mainTexture
    {
        get 
        {
            // Null until the first texture assignment has built the atlas.
            if (_atlas != null && _atlas.spriteMaterial != null)
            {
                return _atlas.spriteMaterial.mainTexture;
            }

            return null;
        }
        set
        {
            // Builds the atlas and sprite only if they don't exist yet, so repeated assignments
            // reuse the same components and material.
            CreateAtlasAndSprite();

            var spriteData = new UISpriteData();
            // The sprite rectangle covers the entire texture; value must not be null because its
            // width and height are read here.
            spriteData.SetRect(0, 0, value.width, value.height);

            _atlas.spriteMaterial.mainTexture = value;
            // Replacing the list leaves exactly one sprite entry, so the previous texture's entry
            // is dropped.
            _atlas.spriteList = new List<UISpriteData>(){ spriteData };

            // Re-enables a sprite that an earlier empty load turned off.
            _sprite.enabled = true;
            // The name comes from the same UISpriteData, so the sprite always points at the single
            // list entry.
            _sprite.spriteName = spriteData.name;
        }
    }

    public Operation Show(string assetBundleName, string textureName)
    {
        // Loads through this object's context; the continuation does nothing if the object was
        // destroyed while the load ran.
        return this.GetContext().BeginLoad<Texture2D>(assetBundleName, textureName)
            .ContinueWith((op) =>
                {
                    if (isDestroiedObject)
                    {
                        return;
                    }

                    if (op.Result != null)
                    {
                        this.mainTexture = op.Result;
                    }
                    else if (_sprite != null)
                    {
                        // A missing texture hides the sprite, but only when an earlier load
                        // already created one.
                        _sprite.enabled = false;
                    }
                });
    }

    /// <summary>
    /// Same flow as the overload above, but loads through the given SceneRoot.
    /// </summary>
    public Operation Show(SceneRoot sceneRoot, string assetBundleName, string textureName)
    {
        return sceneRoot.BeginLoad<Texture2D>(assetBundleName, textureName)
            .ContinueWith((op) =>
                {
                    if (isDestroiedObject)
                    {
                        return;
                    }

                    if (op.Result != null)
                    {
                        this.mainTexture = op.Result;
                    }
                    else if (_sprite != null)
                    {
                        _sprite.enabled = false;
                    }
                });
    }

    public void MakePixelPerfect()
    {
        if (_sprite != null)
        {
            _sprite.MakePixelPerfect();
        }
    }

    private void CreateAtlasAndSprite()
    {
        if (_atlas == null)
        {
            _atlas = this.gameObject.AddComponent<UIAtlas>();
            // A fresh material with the Unlit/Transparent Colored shader, so no material has to be
            // set up in the scene.
            _atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
        }

        if (_sprite == null)
        {
            _sprite = this.gameObject.AddComponent<UISprite>();
            _sprite.atlas = _atlas;
        }
    }

    /// <summary>
    /// The coroutine runs on this object, so it stops if this GameObject is deactivated.
    /// </summary>
    public Coroutine Show(string url, System.Action callback)
    {
        return StartCoroutine(CoShow(url, callback));
    }

    /// <summary>
    /// The coroutine runs on root, so it keeps running while this object is inactive; the destroyed
    /// check in CoShow still applies.
    /// </summary>
    public Coroutine Show(MonoBehaviour root, string url, System.Action callback)
    {
        return root.StartCoroutine(CoShow(url, callback));
    }

    public IEnumerator CoShow(string url, System.Action callback)
    {
        WWW www = new WWW(url);
        yield return www;

        // Returns without calling the callback when the object was destroyed during the download.
        if (isDestroiedObject)
        {
            yield break;
        }

        //WWWエラーチェック
        if (www.error == null)
        {
            var texture = www.texture;
            if (texture != null)
            {
                this.mainTexture = texture;
            }
            else if (_sprite != null)
            {
                _sprite.enabled = false;
            }
        }
        else
        {
            // On a WWW error, the sprite is left as it was and only the error is logged.
            Debug.Log(www.error);
        }

        // The callback runs after a success, an empty texture or an error, but not after the
        // destroyed early exit.
        if(callback != null)
        {
            callback();
        }
    }
}
