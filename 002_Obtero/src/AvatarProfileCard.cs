/*
 * Shows an avatar's profile: a character picture, an animated figure drawn by its own camera into
 * a texture shown in the UI, an explanation text, personality icons and a voice icon. SetUp looks
 * the avatar up by id, rebuilds the render texture and then fills each part. The picture clone and
 * the pooled figure are made once and reused by later SetUp calls. Release gives both back and
 * destroys the texture, so the next SetUp creates them again.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using UnityEngine;

public class AvatarProfileCard : MonoBehaviour
{
    [SerializeField]
    private GameObject _contentsRoot;

    [SerializeField]
    private Transform _characterPictureContainer;

    private CharacterPicture _characterPicture;

    [SerializeField]
    private ComaCamera _playerAvatarRenderCamera;

    private RenderTexture _playerAvatarRenderTexture;

    [SerializeField]
    private UITexture _playerAvatarTexture;

    [SerializeField]
    private UIWidget _playerAvatarWidget;

    [SerializeField]
    private Transform _playerAvatarContainer;

    private PlayerAvatarAnimation _playerAvatarInstance;

    [SerializeField]
    private UILabel _explanation;

    [SerializeField]
    private GameObject _personalityTitle;

    [SerializeField]
    private UISprite[] _personalityIcons;

    [SerializeField]
    private GameObject _voiceIcon;

    public void SetUp(int avatarId)
    {
        AvatarData avatar = MasterDataManager.GetAvatar(avatarId);
        // An unknown id only hides the contents; the previous picture, figure and render texture
        // stay as they were.
        if (avatar == null)
        {
            _contentsRoot.SetActive(false);
            return;
        }

        // A new render texture is made on every call; any earlier one is destroyed first.
        DestroyPlayerAvatarAnimationRenderTexture();
        SetUpPlayerAvatarAnimationRenderTexture();

        _contentsRoot.SetActive(true);
        SetUpCharacterPicture(avatar);
        SetUpPlayerAvatarAnimation(avatar);

        _explanation.text = avatar.explanation;

        SetUpPersonality(avatar);

        _voiceIcon.SetActive(avatar.hasVoice);
    }

    public void Release()
    {
        ReleaseCharacterPicture();
        ReleasePlayerAvatarAnimation();

        DestroyPlayerAvatarAnimationRenderTexture();
    }

    private void SetUpCharacterPicture(AvatarData avatarData)
    {
        // The picture prefab is loaded and cloned into its container only once; later calls reuse
        // the clone and only re-run its SetUp for the new avatar id.
        if (_characterPicture == null)
        {
            var source = Resources.Load<CharacterPicture>("Prefabs/Talk/CharacterPicture");
            _characterPicture = ObjectUtil.CloneGameObject(source, _characterPictureContainer);
        }

        _characterPicture.depth = 0;
        _characterPicture.SetUp(avatarData.id, CharacterPicture.Size.Large, 0, 0, false);
    }

    private void ReleaseCharacterPicture()
    {
        if (_characterPicture == null) return;

        // Destroys the clone rather than hiding it, and nulls the field so the next SetUp clones
        // the prefab again.
        Destroy(_characterPicture.gameObject);
        _characterPicture = null;
    }

    private void SetUpPlayerAvatarAnimationRenderTexture()
    {
        // A 256 by 256 target in the format RenderManager chooses; it goes both to the UI texture,
        // which displays it, and to the camera, which draws the figure into it.
        var renderRenderTexture = new RenderTexture(256, 256, 2, RenderManager.Instance.renderTextureFormat)
        {
            antiAliasing = 1,
            wrapMode = TextureWrapMode.Clamp,
            filterMode = FilterMode.Bilinear,
        };

        _playerAvatarRenderTexture = renderRenderTexture;
        _playerAvatarTexture.mainTexture = renderRenderTexture;

        _playerAvatarRenderCamera.SetRenderTexture(renderRenderTexture);
    }

    private void SetUpPlayerAvatarAnimation(AvatarData avatarData)
    {
        // Only on the first call is the figure taken from the pool, moved under the container,
        // given the container's layer and registered with the camera through its render queue
        // adjuster.
        if (_playerAvatarInstance == null)
        {
            var prefab = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();

            _playerAvatarInstance = prefab;
            prefab.transform.parent = _playerAvatarContainer;
            NGUITools.SetLayer(prefab.gameObject, _playerAvatarContainer.gameObject.layer);

            _playerAvatarRenderCamera.AddRenderQueueAdjuster(prefab.renderQueueAdjuster);
        }

        PlayerAvatarAnimationData animationData = PlayerAvatarAnimationData.CreateFromAvatar(avatarData, PlayerAvatarAnimationData.CostumeType.Normal);

        // The local transform is reset on every call, so the figure sits at the container origin
        // at unit scale whatever state it came with.
        _playerAvatarInstance.transform.localScale = Vector3.one;
        _playerAvatarInstance.transform.localPosition = Vector3.zero;
        _playerAvatarInstance.transform.localRotation = Quaternion.Euler(Vector3.zero);

        _playerAvatarInstance.renderQueueAdjuster.targetWidget = _playerAvatarWidget;
        _playerAvatarInstance.renderQueueAdjuster.ignoreFormat = true;

        _playerAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;
        // Stand is played from the callback passed to SetUp, not straight after the call.
        _playerAvatarInstance.SetUp(animationData, () =>
        {
            _playerAvatarInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);
        });
    }

    private void ReleasePlayerAvatarAnimation()
    {
        if (_playerAvatarInstance == null) return;

        _playerAvatarInstance.Release();
        PoolingManager.Instance.ReleasePoolingObject(_playerAvatarInstance);

        _playerAvatarRenderCamera.RemoveRenderQueueAdjuster(_playerAvatarInstance.renderQueueAdjuster);

        _playerAvatarInstance = null;
    }

    private void DestroyPlayerAvatarAnimationRenderTexture()
    {
        // The UI texture is cleared even when no render texture exists; otherwise the camera is
        // detached before the texture's memory is released and the object destroyed.
        _playerAvatarTexture.mainTexture = null;
        if (_playerAvatarRenderTexture == null)
        {
            return;
        }

        _playerAvatarRenderCamera.SetRenderTexture(null);
        _playerAvatarRenderTexture.Release();
        UnityEngine.Object.Destroy(_playerAvatarRenderTexture);

        _playerAvatarRenderTexture = null;
    }

    private void SetUpPersonality(AvatarData avatarData)
    {
        // Icons are filled from the end of the array backwards, so the shown ones are the last in
        // the array and index ends at the first shown one. With four icons and two ids, id 1 goes
        // to icon 3 and id 0 to icon 2, leaving index 2.
        int index = _personalityIcons.Length;

        List<int> personalityIds = avatarData.personalityIds;
        if (personalityIds != null)
        {
            // Ids beyond the icon count are not shown, and a null list shows none.
            int displayCount = Mathf.Min(personalityIds.Count, _personalityIcons.Length);

            for (int i = displayCount - 1; 0 <= i; i--)
            {
                UISprite iconSprite = _personalityIcons[--index];

                iconSprite.gameObject.SetActive(true);
                iconSprite.spriteName = SpriteNameUtil.GetPersonalityIconName(personalityIds[i]);
            }
        }

        // An index below Length means at least one icon was filled; the title is placed 39.5 units
        // above the local y of the filled icon with the lowest index.
        if (index < _personalityIcons.Length)
        {
            UISprite lastIconSprite = _personalityIcons[index];
            _personalityTitle.SetActive(true);
            _personalityTitle.transform.LocalY(lastIconSprite.transform.localPosition.y + 39.5f);
        }
        else
        {
            _personalityTitle.SetActive(false);
        }

        // Hides every icon before index; when nothing was filled, this starts at Length minus one
        // and hides all icons.
        for (--index; 0 <= index; index--)
        {
            _personalityIcons[index].gameObject.SetActive(false);
        }
    }
}
