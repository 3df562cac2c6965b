/*
 * A help window that shows one explanation image. Init resolves the bundle and asset names from
 * _explanationName and loads them into the content texture. The texture is set to its native size
 * only when the load succeeds. Closing runs _onCloseAction, which subclasses set, at most once per
 * assignment.
 */
using UnityEngine;
using Obtero.Assets;

public class BaseHelpWindow : WindowSceneRoot {
    public delegate void CompleteDelegate();

    [SerializeField] private UITexture _contentTexture;
    [SerializeField] protected string _explanationName;
    
    protected CompleteDelegate _onCloseAction;

    public override void Awake() {
        base.Awake();
        // as the scene file wired: the close button
        WireTaps("OnTapCloseButton");
    }

    public override void Init() {
        base.Init();
        AssetInfo assetInfo = AssetInfo.FromExplanationName(_explanationName);
        _contentTexture
            .Show(assetInfo.AssetBundleName, assetInfo.AssetName)
            .OnCompleted(op => {
                if (op.Success) {
                    _contentTexture.MakePixelPerfect();
                }
            });
    }

    protected virtual void OnTapCloseButton() {
        Close();
    }

    protected override void OnClose() {
        base.OnClose();
        // Cleared after the call, so a later close does not run it again.
        if (_onCloseAction != null) {
            _onCloseAction();
            _onCloseAction = null;
        }
    }
}
