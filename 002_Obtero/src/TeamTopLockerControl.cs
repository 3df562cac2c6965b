/*
 * Pages a team's member list four at a time across three slide positions, Left, Center and Right,
 * which show entries 0-3, 4-7 and 8-11. Assigning membersData returns to Left. Flicks move one
 * page at a time by telling every state changer in _ctrlTargets to slide; a coroutine then waits
 * for _locker to finish sliding before filling the avatars with that page's data. Tapping an
 * avatar that holds data opens a profile dialog for that member, and a marker icon floats above
 * the current user's avatar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メンバー表示を左右スライドさせる
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class TeamTopLockerControl : MonoBehaviour
{
    [SerializeField]
    private TeamTopLockerStateChanger.State _currentState;
    /// <summary>
    /// 左右にフリックしたと判定する限界のdelta.x
    /// </summary>
    [SerializeField, Range(0, float.MaxValue)]
    private float _dragBorderValue;
    /// <summary>
    /// ドラッグ処理をするオブジェクト
    /// </summary>
    [SerializeField]
    private TeamTopLockerStateChanger _locker;
    /// <summary>
    /// 切り替えターゲット
    /// </summary>
    [SerializeField]
    private TeamTopLockerStateChanger[] _ctrlTargets = new TeamTopLockerStateChanger[0];
    /// <summary>
    /// メンバー情報
    /// </summary>
    [SerializeField]
    private MemberAvatar[] _memberAvatars = new MemberAvatar[0];
    [SerializeField]
    private GameObject _toRightButton;
    [SerializeField]
    private SpriteAnimationObject _myAvatarIcon;
    /// <summary>
    /// 右へ行く矢印ボタンを表示可能か
    /// </summary>
    private bool _moveRightEnabled = false;
    
    /// <summary>
    /// The full member list, of which entries past index 11 are never reached, because Right is the
    /// last page.
    /// </summary>
    private List<Obtero.Models.Data.TeamPlayerMinimumData> _membersData
        = new List<Obtero.Models.Data.TeamPlayerMinimumData>();
    public List<Obtero.Models.Data.TeamPlayerMinimumData> membersData
    {
        set
        {
            this._membersData = value;
            // This goes through ChangeState, so the avatars are refilled even when already on
            // Left. The state changers themselves ignore a move to the state they already hold.
            ChangeState(TeamTopLockerStateChanger.State.Left);
        }
    }
	
	public Obtero.Models.Data.TeamLargeData teamData { get; set; }
    
    private void Awake()
    {
        // as the scene file filled: four member avatars a page; and wired: each avatar's tap (the button message it carries)
        _memberAvatars = new MemberAvatar[4];
        for (int i = 0; i < _memberAvatars.Length; i++)
        {
            _memberAvatars[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("MemberAvatar")).GetComponent<MemberAvatar>(); _memberAvatars[i].name = "_memberAvatar" + i;
            UIButtonMessage m = _memberAvatars[i].GetComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapMember";
        }
        var ctrlTargets = new List<TeamTopLockerStateChanger>();
        ctrlTargets.AddRange(_ctrlTargets);
        foreach(var memberAvatar in _memberAvatars)
        {
            var tlsc = memberAvatar.GetComponent<TeamTopLockerStateChanger>();
            if(tlsc != null && !ctrlTargets.Contains(tlsc))
            {
                ctrlTargets.Add(tlsc);
            }
        }
        // Avatars that carry their own state changer are added to the serialized targets, skipping
        // duplicates, so they slide along with the page.
        _ctrlTargets = ctrlTargets.ToArray();
    }
    
    private void UpdateMembers()
    {
        StartCoroutine(CoUpdateMembers());
    }
    
    private IEnumerator CoUpdateMembers()
    {
        switch(_currentState)
        {
        case TeamTopLockerStateChanger.State.Left:
            // The right arrow appears only when a later page has data: more than 4 members on
            // Left, more than 8 on Center. For example, 6 members show it on Left but not on
            // Center.
            _moveRightEnabled = _membersData.Count > _memberAvatars.Length;
            break;
        case TeamTopLockerStateChanger.State.Center:
            _moveRightEnabled = _membersData.Count > _memberAvatars.Length * 2;
            break;
        default:
            _moveRightEnabled = false;
            break;
        }
        _toRightButton.SetActive(_moveRightEnabled);
        
        // The marker is hidden first and shown again below only if the current user is on the new
        // page.
        MyAvatarIconHide();
        
        var hideFlag = false;
        // Avatars are hidden once, on the first frame the slide is still running, and stay hidden
        // until refilled after it ends. If nothing is sliding, they are never hidden.
        while(_locker.isSliding)
        {
            if(!hideFlag)
            {
                foreach(var avatar in _memberAvatars)
                {
                    avatar.HideMember();
                }
                hideFlag = true;
            }
            yield return 0;
        }

        // The page offset is 0 on Left, 4 on Center and 8 on Right.
        var dataIndexOffset = 0;
        if(_currentState == TeamTopLockerStateChanger.State.Center)
        {
            dataIndexOffset += _memberAvatars.Length;
        }
        else if(_currentState == TeamTopLockerStateChanger.State.Right)
        {
            dataIndexOffset += _memberAvatars.Length * 2;
        }

        for(var i = 0; i < _memberAvatars.Length; i++)
        {
            var member = _memberAvatars[i];
            // Slots past the end of the list get null data. For example, 10 members on Right fill
            // slots 0 and 1 with entries 8 and 9 and clear slots 2 and 3.
            if(dataIndexOffset + i < _membersData.Count)
			{
		        member.teamData = teamData;
                member.memberData = _membersData[dataIndexOffset + i];
                if(member.memberData.userId == Obtero.Models.Data.MyUserData.Instance.id)
                {
                    MyAvatarIconSet(member);
                }
            }
            else
            {
                member.memberData = null;
            }
        }
    }

    private void OnEndFlick(Vector3 delta)
    {
        // Flicks are ignored when no threshold is set or while any target is still sliding, so a
        // page change cannot start mid-slide.
        if(_dragBorderValue <= 0f
           || Array.Exists<TeamTopLockerStateChanger>(_ctrlTargets, o => o.isSliding))
        {
            return;
        }
        var abs = Mathf.Abs(delta.x);
        if(abs >= _dragBorderValue)
        {
            // A positive delta.x goes to the previous page; a negative one goes to the next page
            // only if the arrow is enabled. For example, with a threshold of 50, delta.x = -80
            // moves right, while -30 does nothing.
            if(delta.x > 0f)
            {
                OnTapToLeft();
            }
            else
            {
                if(_moveRightEnabled)
                {
                    OnTapToRight();
                }
            }
        }
    }
    
    private void OnTapToLeft()
    {
        switch(_currentState)
        {
        case TeamTopLockerStateChanger.State.Left:
            break;
        case TeamTopLockerStateChanger.State.Center:
            ChangeState(TeamTopLockerStateChanger.State.Left);
            break;
        case TeamTopLockerStateChanger.State.Right:
            ChangeState(TeamTopLockerStateChanger.State.Center);
            break;
        }
    }
    private void OnTapToRight()
    {
        switch(_currentState)
        {
        case TeamTopLockerStateChanger.State.Left:
            ChangeState(TeamTopLockerStateChanger.State.Center);
            break;
        case TeamTopLockerStateChanger.State.Center:
            ChangeState(TeamTopLockerStateChanger.State.Right);
            break;
        case TeamTopLockerStateChanger.State.Right:
            break;
        }
    }
    
    private void ChangeState(TeamTopLockerStateChanger.State to)
    {
        // The state is stored before the targets move, so that CoUpdateMembers reads the new page.
        _currentState = to;
        foreach(var ctrlTarget in _ctrlTargets)
        {
            switch(to)
            {
            case TeamTopLockerStateChanger.State.Left:
                ctrlTarget.ToLeft();
                break;
            case TeamTopLockerStateChanger.State.Center:
                ctrlTarget.ToCenter();
                break;
            case TeamTopLockerStateChanger.State.Right:
                ctrlTarget.ToRight();
                break;
            }
        }
        UpdateMembers();
    }

    private void OnTapMember(GameObject sender)
    {
        // Receives taps through the UIButtonMessage wiring set up in Awake. Empty slots hold null
        // data and open nothing.
        var member = sender.GetComponent<MemberAvatar>();
        if(member != null && member.memberData != null)
        {
            ShowMemberInfo(member.memberData);
        }
    }
    private void ShowMemberInfo(Obtero.Models.Data.TeamPlayerMinimumData memberData)
    {
        if(memberData != null)
        {
            var sceneManager = Beltelio.Singleton<SceneManager>.Instance;
            var id = memberData.id;
            // Opens the profile dialog with 0 as the first value, the member's id and the default
            // button set.
            sceneManager.AddScene<ProfileDialogWindow>(null,
                                                       new ProfileDialogWindow.ProfileDialogSetting(
                0L,
                id,
                ProfileDialogWindow.ProfileDialogButtonSet.Default));
        }
    }

    private void MyAvatarIconSet(MemberAvatar member)
    {
        var memberLocalPosition = member.transform.localPosition;
        // Places the marker 205 units above the avatar.
        _myAvatarIcon.transform.localPosition = new Vector3(memberLocalPosition.x, memberLocalPosition.y + 205, 0);
        _myAvatarIcon.gameObject.SetActive(true);
        _myAvatarIcon.Play();
    }
    
    private void MyAvatarIconHide()
    {
        // Stops the animation before deactivating the object.
        _myAvatarIcon.Stop();
        _myAvatarIcon.gameObject.SetActive(false);
    }
}
