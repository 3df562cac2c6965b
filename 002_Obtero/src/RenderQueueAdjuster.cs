/*
 * Fits the render queue of this object's materials, and optionally its children's, to a source
 * value each time the manager calls OnPreRender. The source is taken in a fixed order: the target
 * widget's draw call, then the target renderer's shared material, then a positive
 * targetRenderQueue. Materials read from each renderer are tracked by renderer instance ID so that
 * ones no longer on the renderer can be destroyed. Init registers with RenderQueueAdjusterManager,
 * and Format unregisters and clears the caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderQueueAdjuster : Beltelio.Scene.BaseScript {
    public UIWidget targetWidget;
    public bool ignoreFormat;
    public Renderer targetRenderer;
    public int targetRenderQueue { get; set; }
    public bool applyAllChildren;
    public int searchChildrenDepth;

    Transform _cacheTransform;
    public Transform cacheTransform {
        get {
            if( _cacheTransform == null ) {
                _cacheTransform = transform;
            }

            return _cacheTransform;
        }
    }

    /// <summary>
    /// Materials last given a queue, keyed by renderer instance ID, so later calls can find and
    /// destroy the ones the renderer no longer holds.
    /// </summary>
    Dictionary<int, List<Material> > _targetMaterials = new Dictionary<int, List<Material>>();
    /// <summary>
    /// Scratch list reused by ApplyRenderQueue, and cleared after each use so entries never carry
    /// over between renderers.
    /// </summary>
    List<Material> _materialsToDestory = new List<Material>();
    Dictionary<int, Renderer> _cachedRenderers = new Dictionary<int, Renderer>();

    /// <summary>
    /// Looks up each transform's Renderer only once. A missing Renderer is cached as null too, so
    /// it is not searched for again until Format clears the cache.
    /// </summary>
    Renderer GetRenderer( Transform transform ) {
        int id = transform.GetInstanceID();
        if( !_cachedRenderers.ContainsKey( id ) ) {
            _cachedRenderers[id] = transform.GetComponent<Renderer>();
        }

        return _cachedRenderers[id];
    }

    public void OnPreRender() {
        // The first source present wins. If there is no widget draw call, no target renderer and
        // targetRenderQueue is 0 or less, nothing is changed this frame.
        int renderQueue = 0;

        if( targetWidget != null && targetWidget.drawCall != null ) {
            renderQueue = targetWidget.drawCall.finalRenderQueue;
        } else if( targetRenderer != null ) {
            renderQueue = targetRenderer.sharedMaterial.renderQueue;
        } else if( targetRenderQueue > 0 ) {
            renderQueue = targetRenderQueue;
        }
        else {
            return;
        }

        ApplyRenderQueue( GetRenderer( cacheTransform ), renderQueue );
        if( applyAllChildren ) {
            ApplyRenderQueueToChildren( cacheTransform, renderQueue );
        }
    }

    /// <summary>
    /// 描画キューを変更します
    /// </summary>
    private void ApplyRenderQueue( Renderer renderer, int renderQueue ) {
        // A transform with no Renderer is passed through as null by GetRenderer and skipped here.
        if( renderer == null ) {
            return;
        }

        int id = renderer.GetInstanceID();


        Material[] currentMaterials = renderer.materials;

        // Each tracked material that is not among the renderer's current materials is collected,
        // removed from tracking and destroyed. Collecting first keeps the removal out of the list
        // being scanned.
        if (_targetMaterials.ContainsKey (id)) {
            for (int i = 0; i < _targetMaterials[id].Count; i++) {
                bool isUse = false;
                Material oldMaterial = _targetMaterials[id][i];

                for (int j = 0; j < currentMaterials.Length; j++) {
                    if (currentMaterials[j] == oldMaterial) {
                        isUse = true;
                        break;
                    }
                }

                if (!isUse) {
                    _materialsToDestory.Add (oldMaterial);
                }
            }

            for (int i = 0; i < _materialsToDestory.Count; i++) {
                Material mat = _materialsToDestory[i];
                _targetMaterials[id].Remove (mat);
                GameObject.Destroy (mat);
            }

            _materialsToDestory.Clear ();
        } else {
            _targetMaterials.Add (id, new List<Material>());
        }

        // Every current material gets the queue and is tracked once, so the next call can tell
        // whether it has since been replaced.
        for (int i = 0; i < currentMaterials.Length; ++i) {
            Material mat = currentMaterials[i];
            mat.renderQueue = renderQueue;

            if( !_targetMaterials[id].Contains( mat ) ) {
                _targetMaterials[id].Add( mat );
            }
        }
    }

    private void ApplyRenderQueueToChildren( Transform parent, int renderQueue, int currentDepth = 0 ) {
        // A searchChildrenDepth of 0 or less means no limit. With searchChildrenDepth = 1, the
        // call at depth 0 handles the direct children and the call at depth 1 handles the
        // grandchildren, while the call at depth 2 returns.
        if( parent == null || parent.childCount == 0 || ( searchChildrenDepth > 0 && searchChildrenDepth < currentDepth ) ) {
            return;
        }

        for( int i = 0; i < parent.childCount; ++i ) {
            var child = parent.GetChild( i );
            {
                ApplyRenderQueue( GetRenderer( child ), renderQueue );
            }

            ApplyRenderQueueToChildren( child, renderQueue, ( currentDepth + 1 ) );
        }
    }

    public override void Awake() {
        base.Awake();

        _cacheTransform = transform;
    }

    public override void Init() {
        base.Init();

        Beltelio.Singleton<RenderQueueAdjusterManager>.Instance.AddRenderQueueAdjuster( this );
    }

    public override void Format() {
        Beltelio.Singleton<RenderQueueAdjusterManager>.Instance.RemoveRenderQueueAdjuster( this );

        // When ignoreFormat is set, both caches and the tracked materials are kept.
        if( !ignoreFormat ) {
            _cachedRenderers.Clear();

            // 複製したマテリアルを削除します
            BaseAvatarAnimation avatar = GetComponent<BaseAvatarAnimation>();
            // Tracked materials are destroyed only on objects that also carry a
            // BaseAvatarAnimation. The RenderManager count is raised once when at least one
            // material was destroyed.
            if( avatar != null ) {
                List<Material> materials = new List<Material>();
                foreach (List < Material > m in _targetMaterials.Values) {
                    for (int i = 0; i < m.Count; i++) {
                        materials.Add (m[i]);
                    }
                }

                for( int i = 0; i < materials.Count; ++i ) {
                    GameObject.Destroy( materials[i] );
                }

                if (0 < materials.Count) {
                    Beltelio.Singleton<RenderManager>.Instance.IncreaseAndCheckUnusedRenderTextureCount ();
                }

                _targetMaterials.Clear();
            }
        }

        base.Format();
    }

}
