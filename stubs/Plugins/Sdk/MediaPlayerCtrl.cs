// Stand-in for the movie player plugin (outside code that can't be had here): a movie file is found or not, and plays nothing.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY,
		READY,
		END,
		PLAYING,
		PAUSED,
		STOPPED,
		ERROR,
	}

	MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	string loadedPath;

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return state;
	}

	/// <summary>A "file://" path or a plain path: READY when the file is there (it is never decoded), ERROR when not.</summary>
	public void Load(string path)
	{
		loadedPath = path;
		string file = path;
		if (file != null && file.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
		{
			file = file.Substring("file://".Length);
		}
		state = (file != null && System.IO.File.Exists(file)) ? MEDIAPLAYER_STATE.READY : MEDIAPLAYER_STATE.ERROR;
	}

	/// <summary>Nothing is drawn: the movie ends at once.</summary>
	public void Play()
	{
		if (state != MEDIAPLAYER_STATE.ERROR && loadedPath != null)
		{
			state = MEDIAPLAYER_STATE.END;
		}
	}
}
