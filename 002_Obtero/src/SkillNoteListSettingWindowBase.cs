/*
 * Shared base of the sort and filter windows. InitWithParam takes a Param, keeps the note list,
 * color and callback, and clones the setting so that subclasses edit a private copy. OnTapChange
 * marks the copy for saving and closes, while OnTapClose and back (TryClose) close without saving.
 * OnClose passes the edited copy to the callback only in the saving case.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;

public class SkillNoteListSettingWindowBase : WindowSceneRoot 
{
    protected List<UserSkillBookData> _skillNoteList;
    protected SkillNoteListSettingInfo _currentSetting;
    protected Param.OnChangeSettingDelegate _onChangeSetting;
    protected SpriteNameUtil.ColorType _colorType;

    // 変更を保存するかどうか.
    bool _isChangeSetting;

    public class Param
    {
        public delegate void OnChangeSettingDelegate(SkillNoteListSettingInfo info);
        public Param(List<UserSkillBookData> list, SkillNoteListSettingInfo sortInfo, OnChangeSettingDelegate onChangeSetting = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
        {
            skillNoteList = list;
            this.sortInfo = sortInfo;
            this.onChangeSetting = onChangeSetting;
            this.colorType = colorType;
        }
        public List<UserSkillBookData> skillNoteList { get; private set; }
        public OnChangeSettingDelegate onChangeSetting { get; private set;}
        public SkillNoteListSettingInfo sortInfo { get; private set;}
        public SpriteNameUtil.ColorType colorType { get; private set;}
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the change (decide) and close buttons
        WireTaps("OnTapChange", "OnTapClose");
    }

    public override void Init()
    {
        base.Init();
        // Reset on init, so a window starts in the discard state.
        _isChangeSetting = false;
    }

	public override void InitWithParam(object sceneParam)
	{
        base.InitWithParam(sceneParam);
		// A direct cast, so a sceneParam that is not a Param throws InvalidCastException.
		var param = (Param) sceneParam;
		_skillNoteList = param.skillNoteList;
        _colorType = param.colorType;
        // Cloned so that discarding leaves the caller's setting as it was.
        _currentSetting = param.sortInfo.Clone();
        _onChangeSetting = param.onChangeSetting;
	}
	
	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);
	}

    public override bool TryClose()
    {
        // Back behaves like the close button: it discards the edits and always reports the close
        // as handled.
        OnTapClose();
        return true;
    }

    protected override void OnClose()
    {
        base.OnClose();
       
        if (_isChangeSetting && _onChangeSetting != null)
        {
            // The callback receives this window's copy of the setting.
            _onChangeSetting(_currentSetting);
        }
    }

    void OnTapChange()
    {
        _isChangeSetting = true;
        Close();
    }
    
    protected void OnTapClose()
    {
        _isChangeSetting = false;
        Close();
    }

}
