using UnityEngine;
using Beltelio.Scene;

#if Debug
#endif

[RequireComponent(typeof(UIWidget))]
public class TimelineListItemPartsContainer : BaseScript {
    const int OFFSET_HEIGHT = 5;

    [SerializeField]
    BoxCollider _collider = null;
    [SerializeField]
    TimelineListItemPartsBase[] _parts = new TimelineListItemPartsBase[0];
    TimelineListItemPartsBase[] _options = new TimelineListItemPartsBase[0];
    SeekAnimation _seekAnimation = null;
    UIWidget _widget = null;

    public override void Awake() {
        // The prefab's container carried its collider and its parts, as the prefab file set them.
        if (_collider == null) _collider = gameObject.AddComponent<BoxCollider>();
        // The message and stamp containers carried the sender's face too.
        if (_parts.Length == 0 && (GetComponent<TimelineListItemPartsMessage>() != null || GetComponent<TimelineListItemPartsStamp>() != null)) Instantiate(Resources.Load<TimelineListItemPartsFace>("TimelineListItemPartsFace"), transform);
        if (_parts.Length == 0) _parts = GetComponentsInChildren<TimelineListItemPartsBase>(true);
        base.Awake();
    }

    public UnityEngine.Collider collider {
        get { return this._collider; }
    }

    public UIWidget widget {
        get { return this._widget; }
    }

    public void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param, TimelineListItemPartsBase[] options) {
        _widget = GetComponent<UIWidget>();
        _seekAnimation = GetComponent<SeekAnimation>();

        foreach (TimelineListItemPartsBase parts in _parts) {
            parts.SetParam(listItem, param);
        }

        if (_options != null) {
            foreach (TimelineListItemPartsBase parts in _options) {
                UnityEngine.GameObject.Destroy(parts.gameObject);
            }
            _options = null;
        }

        _options = (options != null) ? options : new TimelineListItemPartsBase[0];

        foreach (TimelineListItemPartsBase parts in _options) {
            parts.SetParam(listItem, param);
        }

        Resize();
    }

    public void UpdateParam(TimelineListItem.TimelineListItemParam param) {
        foreach (TimelineListItemPartsBase parts in _parts) {
            parts.UpdateParam(param);
        }

        foreach (TimelineListItemPartsBase parts in _options) {
            parts.UpdateParam(param);
        }
    }

    public bool PlayAddAnimation(float time) {
        bool active = false;

        if (_seekAnimation != null && _seekAnimation.Seek(time)) {
            active = true;
        }

        foreach (TimelineListItemPartsBase parts in _parts) {
            if (parts.PlayAddAnimation(time)) {
                active = true;
            }
        }

        foreach (TimelineListItemPartsBase parts in _options) {
            if (parts.PlayAddAnimation(time)) {
                active = true;
            }
        }

        return active;
    }

    void Resize() {
        int height = 0;

        foreach (TimelineListItemPartsBase parts in _parts) {
            int partsHeight = parts.GetHeight();
            if (partsHeight > height) {
                height = partsHeight;
            }
        }

        foreach (TimelineListItemPartsBase parts in _options) {
            int partsHeight = parts.GetHeight();
            if (partsHeight > height) {
                height = partsHeight;
            }
        }

        height = height + OFFSET_HEIGHT;

        Vector3 size = _collider.size;
        size.x = _widget.width;
        size.y = height;
        _collider.size = size;
        _collider.transform.localPosition = new Vector3(0, (height / 2), 0);
        _widget.height = height;
    }
}
