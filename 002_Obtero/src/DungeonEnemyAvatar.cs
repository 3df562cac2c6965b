/*
 * Gives every part of an enemy avatar its sprite from one atlas, loaded from an asset bundle for
 * the given id, and stacks the parts in draw order.
 */
using System.Collections.Generic;
using UnityEngine;

using Beltelio;
using Obtero.Assets;

// ダンジョンアバターを一セットで管理するコンポート
[ExecuteInEditMode]
public class DungeonEnemyAvatar : DungeonEnemyEvents
{

    [SerializeField] private List<DungeonEnemyAvatarParts> _parts;
    [SerializeField] private int _depth = 0;
    [SerializeField] private int _spriteScale = 166;

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    /// <summary>
    /// The parts are set up once the atlas has loaded; if it cannot be loaded the warning is logged.
    /// </summary>
    public void SetUpWithAssetBundle(int id)
    {
        UIAtlas avatarAtlas = null;
        // Depth is copied at call time and rises by one per part in list order; with _depth 10 and
        // three parts they get 10, 11 and 12.
        int depth = _depth;
        AssetInfo avatarAssetInfo = AssetInfo.GetDungeonEnemyAvatar(id);
        this.GetContext().BeginLoad<UIAtlas>(avatarAssetInfo.AssetBundleName, avatarAssetInfo.AssetName)
            .ContinueWith(op =>
            {
                // A null or destroyed atlas converts to false, so either case reaches the warning
                // below.
                if (op.Result)
                {
                    avatarAtlas = op.Result;
                }

                if (avatarAtlas != null)
                {
                    foreach (DungeonEnemyAvatarParts placeHolder in _parts)
                    {
                        placeHolder.SetUpWithAssetBundle(avatarAtlas, id, depth++, _spriteScale);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Monster's asset bundle cannot be loaded: " + avatarAssetInfo.AssetBundleName);
                }
            });
    }
}
