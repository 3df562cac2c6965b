/*
 * Loads textures from Resources as prefixPath plus each entry of texturesPaths and gives each a
 * precedence equal to its list position. It then reorders the precedences so the largest pixel
 * area comes first, and packs the textures in precedence order into one atlas applied to this
 * object's renderer. List order never changes; only the precedence values move, and
 * GetIndexByPrecedence maps a precedence back to a list index. textureList loads lazily on first
 * access.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackAtlasTester : MonoBehaviour
{
    public class Content
    {
        public Texture2D texture;
        public int precedence;
        public string path;
        public bool isSelect;

        public Content (string prefix, string path, int i)
        {
            this.path = path;
            this.precedence = i;
            // texture is null when no Texture2D exists at that path, and size then has no texture
            // to read.
            this.texture = Resources.Load (prefix + path) as Texture2D;
        }

        public int size {
            // The pixel area is the key for the descending sort in ReLoad.
            get { return texture.width * texture.height; }
        }
    }

    public string prefixPath;
    public string[] texturesPaths;
    private List<Content> _textureList;
    [HideInInspector]
    public Texture2D texture;

    public List<Content> textureList {
        get {
            if (_textureList == null)
            {
                this.ReLoad();
            }
            return _textureList;
        }
    }

    public void ReLoad()
    {
        _textureList = new List<Content>();
        for (int i = 0; i < texturesPaths.Length; i++)
        {
            _textureList.Add(new Content(prefixPath, texturesPaths[i], i));
        }
        // The sort swaps precedence values rather than list entries, and the holder of precedence
        // i is looked up again for every j because swaps move it. For example, areas [4,16,9]: at
        // i=0 the 16 takes precedence 0; at i=1 the 9 takes precedence 1, giving pack order 16, 9,
        // 4.
        for (int i = 0; i < _textureList.Count; i++)
        {
            for (int j = i; j < _textureList.Count; j++)
            {
                int idxia = GetIndexByPrecedence(i);
                int idxib = GetIndexByPrecedence(j);
                if (_textureList[idxia].size < _textureList[idxib].size) {
                    int savedPrecedence = _textureList[idxia].precedence;
                    _textureList[idxia].precedence = _textureList[idxib].precedence;
                    _textureList[idxib].precedence = savedPrecedence;
                }
            }
        }
    }

    public void SwitchList(int a, int b)
    {
        // Exchanges which textures hold precedences a and b, changing their order in the next
        // atlas. A precedence no entry holds gives index -1.
        int idxa = GetIndexByPrecedence(a);
        int idxb = GetIndexByPrecedence(b);
        int savedPrecedence = textureList[idxa].precedence;
        textureList[idxa].precedence = textureList[idxb].precedence;
        textureList[idxb].precedence = savedPrecedence;
        Debug.Log(textureList[idxa].precedence);
        Debug.Log(textureList[idxb].precedence);
    }

    public void CreateAtlas()
    {
        // PackTextures places the textures with 1 pixel of padding in an atlas of at most 512
        // pixels per side. Their order comes from GetTexture.
        Texture2D newT = new Texture2D(512, 512, TextureFormat.ARGB32, false);
        newT.PackTextures(GetTexture(), 1, 512, false);
        texture = newT;
        Material mat = new Material(Shader.Find("Diffuse"));
        mat.mainTexture = newT;
        this.gameObject.GetComponent<Renderer>().material = mat;
    }

    public string Print()
    {
        return "";
    }

    public int GetIndexByPrecedence(int precedence)
    {
        for (int i = 0; i < textureList.Count; i++)
        {
            if (precedence == textureList[i].precedence)
            {
                return i;
            }
        }
        // The result is -1 when no entry holds that precedence.
        return -1;
    }

    public int GetPrecedenceByIndex (int index)
    {
        return textureList[index].precedence;
    }

    public Texture2D[] GetTexture()
    {
        Texture2D[] t = new Texture2D[textureList.Count];
        for (int i = 0; i < textureList.Count; i++)
        {
            // Array slot i gets the texture holding precedence i, which requires the precedences
            // to be exactly 0 to Count-1.
            t[i] = textureList[GetIndexByPrecedence(i)].texture;
        }
        return t;
    }

    public void AllSelectReset()
    {
        foreach (Content c in textureList)
        {
            c.isSelect = false;
        }
    }
}
