/*
 * Packs thumbnail textures at runtime into one texture that serves as the material of a UIAtlas,
 * with one sprite entry per texture name. Textures go left to right in THUMB_SIZE cells, row above
 * row. When the next row would not fit, the texture, which starts at 1024 square, doubles first in
 * width and then in height, up to MAX_SIZE. Each name carries a reference count, and once the
 * texture is full, a new texture takes the cell of the least recently used sprite whose count is
 * zero. Callers add textures, count uses and releases by name, and reset either the counts or the
 * whole atlas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Beltelio;

using Obtero.Logic;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

public class TextureAtlasProvider : MonoBehaviour
{
    /// <summary>
    /// Usage record of one sprite name: count is its current users, and lastAccess is the realtime
    /// of its creation or last use, which picks the eviction victim; releasing leaves lastAccess
    /// unchanged.
    /// </summary>
    class Ref
    {
        public int count;
        public float lastAccess;

        public Ref(int count)
        {
            this.count = count;
            lastAccess = Time.realtimeSinceStartup;
        }

        public void AddCount()
        {
            count++;
            lastAccess = Time.realtimeSinceStartup;
        }

        public void Subtract()
        {
            if (count > 0) count--;
        }

        public void Clear()
        {
            count = 0;
        }
    }

    /// <summary>
    /// Max Atlas Exture Size.
    /// </summary>
    const int MAX_SIZE = 2048;

    //各テクスチャのパディング
    const int PADDING = 1;

    //一つのサムネのサイズ
    const int THUMB_SIZE = 62 * 3;

    [SerializeField]
    private UIAtlas _altas;
    /// <summary>
    /// Created on the first AddTexture and destroyed by Clear, after which the next AddTexture
    /// starts over at 1024 square with the cursor at the origin.
    /// </summary>
    private Texture2D _texture;

    //現在のX軸
    private int _nowx = 0;
    //現在のY軸
    private int _nowy = 0;
    //今のパテ内をタテかヨコかで二分割してチェックしているのでどこから始めるか
    private int _beginx = 0;

    //アトラステクスチャ内のテクスチャ名と使用状況
    private Dictionary<string, Ref> _textureDatas = new Dictionary<string, Ref>();
    //フルになっているか
    private bool _isFull = false;

    public UIAtlas altas
    {
        get
        {
            return _altas;
        }
    }

    public Texture2D texture
    {
        get
        {
            return _texture;
        }
    }

    public IEnumerable<string> textureNames
    {
        get
        {
            return _textureDatas.Keys;
        }
    }

    /// <summary>
    /// アトラスにテクスチャを追加
    /// </summary>
    /// <param name="tex"></param>
    public void AddTexture(Texture2D tex)
    {
        //テクスチャがnullだったら終了
        if (tex == null) return;

        //テクスチャがnullだったらテクスチャ作る
        if (_texture == null)
        {
            int size = 1024;
            _texture = new Texture2D(size, size, TextureFormat.RGBA4444, false);
            _texture.name = "AutoMakerAtlasForThumb";

            _altas.spriteMaterial.mainTexture = _texture;

            _nowx = 0;
            _nowy = 0;
            _beginx = 0;
        }

        List<UISpriteData> sprites = _altas.spriteList;

        //エイトラスにそのテクスチャがあるか検索
        if (!sprites.Exists(s => s.name == tex.name))
        {
            UISpriteData spriteData = new UISpriteData();

            int height = tex.height;
            int width = tex.width;
            string spriteName = tex.name;

            if (!_isFull)
            {
                //チェック
                CheckOverSize();
            }

            if (_isFull)
            {
                // When full, no entry is added: the evicted sprite's entry is renamed and
                // refilled, and if every sprite still has users, the texture is dropped.
                spriteData = GetEmptySpriteData();
                if (spriteData == null)
                {
                    Debug.LogError("full");
                    return;
                }
            }
            else
            {
                sprites.Add(spriteData);
            }

            //アトラスにデータセット
            //アトラスには0.5ピクセルずれていると滑む
            spriteData.name = spriteName;
            // _nowy counts from the bottom like SetPixels32, while the rect counts from the top; a
            // 186-pixel texture at _nowx 186, _nowy 0 in a 1024 texture gets x 187, y 839, 184 by
            // 184.
            spriteData.SetRect(_nowx + 1, _texture.height - _nowy - height + 1, width - PADDING - 1, height - PADDING - 1);
            spriteData.SetPadding(PADDING, PADDING, PADDING, PADDING);

            //テクスチャ名と参照数猿
            if (_textureDatas.ContainsKey(spriteName))
            {
                _textureDatas[spriteName].AddCount();
            }
            else
            {
                _textureDatas.Add(spriteName, new Ref(1));
            }

            //テクスチャとアトラスのピクセルをセット
            _texture.SetPixels32(_nowx, _nowy, width, height, tex.GetPixels32());

            //次のテクスチャピクセルの場所
            //タテにテクスチャ並んでいた場合に横を揃えてチェックしたほうが効率がよいっぽい場合横に分割しなおしている
            //ただし残っている隙間は再利用しない
            if (_nowx + THUMB_SIZE + THUMB_SIZE <= _texture.width)
            {
                _nowx += THUMB_SIZE;
            }
            else
            {
                _nowx = _beginx;
                _nowy += THUMB_SIZE;
            }
        }
        else
        {
            UseSprite(tex.name);
        }

        _texture.Apply();
    }

    /// <summary>
    /// Chooses the zero-count record with the smallest lastAccess, with 0 meaning none chosen yet,
    /// removes it, and returns its sprite entry with the cursor on its cell; returns null if every
    /// record is in use.
    /// </summary>
    UISpriteData GetEmptySpriteData()
    {
        UISpriteData spriteData = null;

        string name = string.Empty;
        float lastAccess = 0;
        foreach (KeyValuePair<string, Ref> pair in _textureDatas)
        {
            if (pair.Value.count == 0)
            {
                if (pair.Value.lastAccess < lastAccess || lastAccess == 0)
                {
                    name = pair.Key;
                    lastAccess = pair.Value.lastAccess;
                }
            }
        }

        if (!string.IsNullOrEmpty(name))
        {
            _textureDatas.Remove(name);

            for (int i = 0; i < _altas.spriteList.Count; i++)
            {
                UISpriteData data = _altas.spriteList[i];
                if (data.name == name)
                {
                    spriteData = data;

                    // Inverts the rect formula of AddTexture, so the new pixels land exactly on
                    // the old cell.
                    _nowx = data.x - 1;
                    _nowy = _texture.height - data.y - data.height - 1;
                    break;
                }
            }
        }

        return spriteData;
    }

    /// <summary>
    /// アトラスがフルになってないか確認
    /// </summary>
    void CheckOverSize()
    {
        //隙間がなくなるか
        if (_nowy + THUMB_SIZE > _texture.height)
        {
            int width = _texture.width;
            int height = _texture.height;

            if (width == MAX_SIZE && height == MAX_SIZE)
            {
                _isFull = true;
            }
            else
            {
                int textureWidth = _texture.width;
                int textureHeight = _texture.height;

                if (textureWidth == textureHeight) //同じ値だったらタテ Y 方向に足していく
                {
                    //X方向で追加できる余白を見て次のテクスチャの場所を決める
                    _nowx = 0;
                    // The square texture doubles in width and packing restarts at the bottom in a
                    // strip right of the old columns; from 1024 the loop stops at 930, giving rows
                    // of six at x 930 to 1860.
                    while (_nowx + THUMB_SIZE < width)
                    {
                        _nowx += THUMB_SIZE;
                    }
                    //次のX座標が現在をこえない部分からかく
                    _beginx = _nowx;
                    _nowy = 0;

                    textureWidth *= 2;
                }
                else //幅が広げられている時他はスペースがあるはずなのでYの方向に広げる
                {
                    // A wide texture doubles in height, and packing goes on at the current _nowy
                    // from x 0 across the full width.
                    _beginx = 0;
                    _nowx = 0;

                    textureHeight *= 2;
                }

                //テクスチャの現在の色を保持（Resizeを使うと消えるので保持）
                Color32[] colors = _texture.GetPixels32();

                _texture.Resize(textureWidth, textureHeight);
                _texture.SetPixels32(0, 0, width, height, colors);

                _altas.MarkAsChanged();
                // Old pixels sit at the bottom-left, so each top-based sprite y grows by the added
                // height; after a width doubling the shift is zero.
                for (int i = 0; i < _altas.spriteList.Count; i++)
                {
                    UISpriteData data = _altas.spriteList[i];
                    //サイズを広げたので Yを調整する
                    data.y = textureHeight - height + data.y;
                }
            }
        }
    }

    /// <summary>
    /// カウントを０にする
    /// </summary>
    public void ClearCount()
    {
        // Counts drop to zero while records and lastAccess stay, which makes every sprite
        // evictable once the atlas is full.
        foreach (string name in _textureDatas.Keys)
        {
            _textureDatas[name].Clear();
        }
    }

    /// <summary>
    /// テクスチャをクリア
    /// </summary>
    public void Clear()
    {
        Debug.Log("Clear TextureAtlas!!");
        _isFull = false;

        _textureDatas.Clear();

        _altas.spriteList.Clear();

        if (_texture != null)
        {
            Destroy(_texture);
            _texture = null;
        }
    }

    /// <summary>
    /// アトラスのテクスチャを破棄
    /// </summary>
    /// <param name="sprite"></param>
    public void Remove(UISprite sprite)
    {
        if(sprite != null && sprite.atlas == _altas)
        {
            Remove(sprite.spriteName);
            sprite.spriteName = null;
        }
    }

    /// <summary>
    /// アトラスのテクスチャを破棄
    /// </summary>
    /// <param name="spriteName"></param>
    public void Remove(string spriteName)
    {
        if (_textureDatas.ContainsKey(spriteName))
        {
            _textureDatas[spriteName].Subtract();
        }
    }

    /// <summary>
    /// 使っているスプライトをカウント
    /// </summary>
    /// <param name="spriteName"></param>
    public void UseSprite(string spriteName)
    {
        if (_textureDatas.ContainsKey(spriteName))
        {
            _textureDatas[spriteName].AddCount();
        }
    }

    public bool ExistSprite(string spriteName)
    {
        return _textureDatas.ContainsKey(spriteName);
    }

    public int GetTextureReferenceCount(string name)
    {
        if (_textureDatas.ContainsKey(name))
        {
            return _textureDatas[name].count;
        }
        return 0;
    }
}
