/*
 * Swaps an avatar's texture at run time. A Texture2D is loaded from an asset bundle, and the
 * texture atlas's material is cloned with that texture as its main texture. The clone is then
 * registered on the avatar as the replacement for the atlas material. The clone belongs to this
 * component and is destroyed before each new change and in OnDestroy.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Assets;

public class AvatarMaterialReplacer : BaseScript {
    [SerializeField] private SmoothMoves.TextureAtlas _textureAtlas;
    [SerializeField] private string _assetbundleName;
    [SerializeField] private string _textureName;
    private Material _createdMaterial;

    public void ChangeTexture(BaseAvatarAnimation avatar) {
        DestroyCreatedMaterial();
        if (_textureAtlas == null || string.IsNullOrEmpty(_assetbundleName) || string.IsNullOrEmpty(_textureName)) {
            Debug.LogError("invalid fields");
            return;
        }

        // The load finishes later, so the replacement is applied in the continuation and not
        // before ChangeTexture returns.
        var op = this.GetContext().BeginLoad<Texture2D>(_assetbundleName, _textureName);
        op.ContinueWith(_ => {
            // this != null uses Unity's overloaded check, so if the component is destroyed while
            // the load is pending, no material is made.
            if (_.Result != null && this != null && avatar != null) {
                Material orgMaterial = _textureAtlas.material;
                _createdMaterial = new Material(orgMaterial);
                _createdMaterial.mainTexture = _.Result;

                avatar.AddReplaceMateial(orgMaterial, _createdMaterial);
            }
        });
    }

    public void UpdateTextureName(BaseAvatarAnimation avatar, string assetbundleName, string textureName) {
        _assetbundleName = assetbundleName;
        _textureName = textureName;
        ChangeTexture(avatar);
    }

    private void DestroyCreatedMaterial() {
        if (_createdMaterial == null) {
            return;
        }
        Destroy(_createdMaterial);
        _createdMaterial = null;
    }

    public override void OnDestroy() {
        DestroyCreatedMaterial();
        base.OnDestroy();
    }
}
