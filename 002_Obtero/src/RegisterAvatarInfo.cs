/*
 * Shows the explanation text for a chosen avatar. When a character picture is assigned, it also
 * shows a shadow copy of that picture drawn with a separate shader. The shadow uses its own
 * UIAtlas, created once, whose material is swapped per avatar from a cache keyed by avatar id. A
 * coroutine waits for the picture to load, then copies its texture and sprite list into that
 * atlas. Format stops the coroutine and destroys the atlas and every cached material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Common;
using static Obtero.Const;
using Obtero;

public class RegisterAvatarInfo : BaseScript {
    public AvatarDisplay avatarDisplay;
    public UILabel       explanationLabel;

    [SerializeField] private CharacterPicture _selectCharacter;
    [SerializeField] private UISprite _selectCharacterShadow;
    [SerializeField] private Shader _selectCharacterShadowShader;

    /// <summary>
    /// Created lazily by CreateShadowAtlas and destroyed in Release; it is null between a Release
    /// and the next SetUp.
    /// </summary>
    private UIAtlas _characterShadowAtlas = null;
    /// <summary>
    /// Holds one material for each avatar id shown since the last Release.
    /// </summary>
    private Dictionary<int, Material> _dictCharacterShadowMaterial = new Dictionary<int, Material>();

    public void SetUp(AvatarData avatar, FieldingPositionType position) {
        explanationLabel.text = avatar.explanation;

        if (_selectCharacter != null)
        {
            // Stops a wait still running for an earlier selection, so only the latest avatar
            // completes. It stops by name because the coroutine was started by name.
            StopCoroutine("CoWaitSetUpCharacter");

            CreateShadowAtlas();
            
            // The shadow sprite has no atlas until CoWaitSetUpCharacter assigns it after loading.
            _selectCharacterShadow.atlas = null;
            CreateShadowMaterial(avatar.id);
            _characterShadowAtlas.spriteMaterial = _dictCharacterShadowMaterial[avatar.id];

            _selectCharacter.SetUp(avatar.id, CharacterPicture.Size.Large);
            StartCoroutine("CoWaitSetUpCharacter");
        }
    }

    IEnumerator CoWaitSetUpCharacter () {

        // Polls once per frame until the picture has finished loading.
        while (_selectCharacter.isLoading) {
            yield return 0;
        }

        UISprite sprite = _selectCharacter.GetBaseSprite();
        // The shadow atlas borrows the base sprite's texture and sprite list, so the same sprite
        // name, pixel size and scale line the shadow up with the picture.
        _characterShadowAtlas.spriteMaterial.SetTexture("_MainTex", sprite.mainTexture);
        _characterShadowAtlas.spriteList =  sprite.atlas.spriteList;
        _selectCharacterShadow.atlas = _characterShadowAtlas;

        _selectCharacterShadow.spriteName = sprite.spriteName;
        _selectCharacterShadow.MakePixelPerfect();
        _selectCharacterShadow.transform.localScale = _selectCharacter.transform.localScale;
    }

    private void CreateShadowAtlas()
    {
        if (_characterShadowAtlas == null)
        {
            _characterShadowAtlas = new GameObject("CharacterShadowAtlas").AddComponent<UIAtlas>();
        }
    }

    public  override void Format () {
        StopCoroutine("CoWaitSetUpCharacter");
        Release();

        base.Format();
    }

    public void AllAvatarSetUp(List<AvatarData> avatars, FieldingPositionType positionType, System.Action onComplete = null) {
        avatarDisplay.AllAvatarSetUp(avatars, positionType, onComplete);
    }

    public void AvatarChange(AvatarData avatar) {
        avatarDisplay.DisplayAvatarChange(avatar);
    }

    private void CreateShadowMaterial(int avatarId)
    {
        if (!_dictCharacterShadowMaterial.ContainsKey(avatarId))
        {
            _dictCharacterShadowMaterial[avatarId] = new Material(_selectCharacterShadowShader);
        }
    }

    private void Release()
    {
        // The sprite is detached first so it no longer points at the atlas about to be destroyed.
        _selectCharacterShadow.atlas = null;

        if (_characterShadowAtlas != null)
        {
            _characterShadowAtlas.spriteMaterial = null;
            Destroy(_characterShadowAtlas.gameObject);
            _characterShadowAtlas = null;
        }

        foreach (var mat in _dictCharacterShadowMaterial.Values)
        {
            Destroy(mat);
        }

        _dictCharacterShadowMaterial.Clear();
    }
}
