/*
 * Shows the selected character picture together with a shadow sprite that draws the same texture
 * through a material made for each avatar, and passes avatar display calls on to an AvatarDisplay.
 * SetUp creates one shadow atlas when needed, attaches the avatar's material and starts loading
 * the picture. A coroutine then waits for the load and copies the picture's texture, sprite list,
 * sprite name and scale onto the shadow. Format stops that coroutine and destroys the atlas and
 * every cached material.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using static Obtero.Const;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using System;

public class RegisterNameInfo : BaseScript 
{
    public AvatarDisplay avatarDisplay;
    [SerializeField]
    CharacterPicture _selectCharacter;
    [SerializeField]
    UISprite _selectCharacterShadow;
    [SerializeField]
    Shader _selectCharacterShadowShader;

    UIAtlas _characterShadowAtlas;
    Dictionary<int, Material> _dictCharacterShadowMaterial = new Dictionary<int, Material>();

    public void SetUp(AvatarData avatar, FieldingPositionType position)
    {
        if(_selectCharacter != null)
        {
            // Stops any earlier wait so that a slower, older load cannot overwrite the shadow for
            // the new avatar.
            StopCoroutine("CoWaitSetUpCharacter");

            CreateShadowAtlas();
            // Detaches the shadow from the atlas until the coroutine reattaches it, so it does not
            // draw the old sprite with the new material.
            _selectCharacterShadow.atlas = null;

            CreateShadowMaterial(avatar.id);
            // Materials are cached by avatar id, so switching from A to B and back to A reuses A's
            // material.
            _characterShadowAtlas.spriteMaterial = _dictCharacterShadowMaterial[avatar.id];
            _selectCharacter.SetUp(avatar.id, CharacterPicture.Size.Large, 0, 0);
            StartCoroutine("CoWaitSetUpCharacter");
        }
    }

    IEnumerator CoWaitSetUpCharacter()
    {
        // Checks once per frame until the picture has finished loading.
        while(_selectCharacter.isLoading)
        {
            yield return 0;
        }

        UISprite sprite = _selectCharacter.GetBaseSprite();
        // The shadow material samples the picture's texture, and the atlas copies its sprite list
        // so that the same sprite name resolves on the shadow.
        _characterShadowAtlas.spriteMaterial.SetTexture("_MainTex", sprite.mainTexture);
        _characterShadowAtlas.spriteList = sprite.atlas.spriteList;

        _selectCharacterShadow.atlas = _characterShadowAtlas;
        _selectCharacterShadow.spriteName = sprite.spriteName;
        _selectCharacterShadow.MakePixelPerfect();
        _selectCharacterShadow.transform.localScale = _selectCharacter.transform.localScale;
    }

    void CreateShadowAtlas()
    {
        if(_characterShadowAtlas == null)
        {
            _characterShadowAtlas = new GameObject("CharacterShadowAtlas").AddComponent<UIAtlas>();
        }
    }

    public override void Format ()
    {
        StopCoroutine("CoWaitSetUpCharacter");

        Release();

        base.Format ();
    }

    public void AllAvatarSetUp(List<AvatarData> avatars, FieldingPositionType positionType, Action onComplete = null)
    {
        avatarDisplay.AllAvatarSetUp(avatars, positionType, onComplete);
    }

    void CreateShadowMaterial(int avatarId)
    {
        if(!_dictCharacterShadowMaterial.ContainsKey(avatarId))
        {
            _dictCharacterShadowMaterial[avatarId] = new Material(_selectCharacterShadowShader);
        }
    }

    public void AvatarChange(AvatarData avatar) 
    {
		avatarDisplay.DisplayAvatarChange(avatar);
	}

    void Release()
    {
        // Materials created with new Material are not freed with their users, so each cached one
        // is destroyed explicitly.
        _selectCharacterShadow.atlas = null;

        if(_characterShadowAtlas != null)
        {
            _characterShadowAtlas.spriteMaterial = null;
            UnityEngine.Object.Destroy(_characterShadowAtlas.gameObject);
            _characterShadowAtlas = null;
        }

        foreach(var characterMaterial in _dictCharacterShadowMaterial.Values)
        {
            UnityEngine.Object.Destroy(characterMaterial);
        }
        _dictCharacterShadowMaterial.Clear();
    }
}
