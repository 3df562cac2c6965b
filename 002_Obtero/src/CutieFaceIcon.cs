/*
 * Builds a face icon for one character id from a loaded avatar texture. Setup starts a coroutine
 * that unloads any previous texture and loads the new one. It then converts each UV rect of the
 * serialized TextureAtlas into a pixel rect of the NGUI atlas, gives the atlas a material showing
 * that texture, and points the head, face and hair sprites at it. The loaded item is held until
 * the next Setup, Release or OnDestroy unloads it. The completion callback runs even when loading
 * fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Assets;
using SmoothMoves;
using Beltelio.Scene;

public class CutieFaceIcon : BaseScript
{

    public enum Face
    {
        Normal = 1,
        Smile = 5,
    }

    [SerializeField]
    TextureAtlas _textureAtlas;
    [SerializeField]
    UIAtlas _atlas;
    [SerializeField]
    UISprite _headSprite;
    [SerializeField]
    UISprite _faceSprite;
    [SerializeField]
    UISprite _hairSprite;

    [SerializeField]
    Material _material;

    CommonLoadingItem<Texture2D> _loadItem;

    public delegate void FaceIconCreationCompleted();
    public void Setup(int cutieId, Face face, FaceIconCreationCompleted onComplete = null)
    {
        StartCoroutine(CoSetup(cutieId, face, onComplete));
    }

    IEnumerator CoSetup(int cutieId, Face face, FaceIconCreationCompleted onComplete)
    {
        // The id is padded to three digits, e.g. 7 gives cutieavatar_007.
        string path = string.Format("{0}CutieAvatarAnimation/cutieavatar/cutieavatar_{1:000}", "Textures/AvatarAnimation/", cutieId);

        if (_loadItem != null)
        {
            _loadItem.Unload(true);
            _loadItem = null;
        }

        AssetInfo asset = AssetInfo.FromResourcesPath(path);

        _loadItem = new AssetBundleLoadingItem<Texture2D>(asset);

        // The load coroutine is started only while the object is alive and active in the
        // hierarchy; otherwise Result stays null and only the callback runs.
        if (_loadItem.Result == null && !this.isDestroiedObject && this.gameObject.activeInHierarchy)
        {
            yield return StartCoroutine(_loadItem.Load());
        }

        if (_loadItem != null && _loadItem.Result != null)
        {
            List<UISpriteData> spirteData = new List<UISpriteData>();

            for (int i = 0; i < _textureAtlas.textureNames.Count; i ++ )
            {
                int textureWidth = _loadItem.Result.width;
                int textureHeight = _loadItem.Result.height;

                Rect rect = _textureAtlas.uvs[i];
                int x = Mathf.RoundToInt(rect.xMin * textureWidth);
                int width = Mathf.RoundToInt(rect.xMax * textureWidth) - x;
                // UV rects count v upward from the bottom, while SetRect takes a top-left origin.
                // With height 512, yMin 0.25 and yMax 0.5, y is 128 and height 128, so the
                // sprite's top row is 512 - 128 - 128 = 256.
                int y = textureHeight - Mathf.RoundToInt((1 - rect.yMin) * textureHeight);
                int height = textureHeight - Mathf.RoundToInt((1 - rect.yMax) * textureHeight) - y;
            
                UISpriteData spArea = new UISpriteData();
                spArea.name = _textureAtlas.textureNames[i];
                spArea.SetRect(x, textureHeight - y - height, width, height);
                if( spArea.name == "front_hair_back" )
                {
                    spArea.paddingBottom = -90;
                }

                spirteData.Add(spArea);
            }
            _atlas.spriteList = spirteData;

            // A material is created only when the atlas has none: a copy of _material if set, else
            // one from the Unlit/Transparent Colored shader. Later calls reuse it and only swap
            // the texture; with neither available, the sprites are left untouched.
            if (_atlas.spriteMaterial == null)
            {
                Shader shader = Shader.Find("Unlit/Transparent Colored");
                if (_material != null)
                {
                    _atlas.spriteMaterial = new Material(_material);
                    _atlas.spriteMaterial.CopyPropertiesFromMaterial(_material);
                }
                else if (shader != null)
                {
                    _atlas.spriteMaterial = new Material(shader);
                }
            }

            if (_atlas.spriteMaterial != null)
            {
                _atlas.spriteMaterial.mainTexture = _loadItem.Result;

                _headSprite.atlas = _atlas;
                _headSprite.spriteName = "front_head";
                _headSprite.MakePixelPerfect();

                _faceSprite.atlas = _atlas;
                // The enum value picks the face sprite: Normal gives front_face_01, Smile gives
                // front_face_05.
                _faceSprite.spriteName = string.Format("front_face_{0:00}", (int)face);
                _faceSprite.MakePixelPerfect();

                _hairSprite.atlas = _atlas;
                _hairSprite.spriteName = "front_hair_back";
                _hairSprite.MakePixelPerfect();
            }
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public void Release()
    {
        if (_loadItem != null)
        {
            _loadItem.Unload(true);
            _loadItem = null;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Release();
    }
}
