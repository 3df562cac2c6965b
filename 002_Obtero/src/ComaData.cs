/*
 * Serializable settings for one panel, read-only at runtime: its size, its entry type and the
 * ComaAnimeBase prefab to create. Both enums start at 1, so an unset zero field matches no named
 * value.
 */
using Beltelio;
using UnityEngine;

[System.Serializable]
public class ComaData
{
    public enum Size
    {
        Large = 1,
        Middle,
        Small,
    }
    public enum EntryType
    {
        Slide = 1,
        Shake,
    }

    [SerializeField]
    private Size _size;
    public Size size
    {
        get { return _size; }
        private set { _size = value; }
    }

    [SerializeField]
    private EntryType _entryType;
    public EntryType entryType
    {
        get { return _entryType; }
        private set { _entryType = value; }
    }

    [SerializeField]
    private ComaAnimeBase _animePrefab;

    public ComaAnimeBase animePrefab { get { return _animePrefab; } }
}
