/*
 * Shows how many friends the player has invited, a row of check marks for the invite goals
 * reached, and a star on the next goal. StartScene starts a chain of callbacks: it binds the
 * logged-in user's id with the server, keeps the returned count, message and reward flag in the
 * _hold_ fields, then queries the pending app requests. Each request's sender id is collected and
 * the request is deleted, and any ids found are sent to the server. Only at the end of this chain
 * is the screen filled, base.StartScene called and, when a reward was granted, the reward dialog
 * opened.
 */
using UnityEngine;
using System;
using Beltelio;
using GalleTec;
using GalleTec.ClientModelGateway;
using Obtero.Service;
using Obtero.Models.Data;

public class GalletecFBScene : SceneRoot
{
    [SerializeField]
    private Button _fbbutton;
    
    [SerializeField]
    private UILabel _fbinvitlabel;
    
    [SerializeField]
    private UISprite[] _fbcheckbox;
    
    [SerializeField]
    private UISprite _fbnextrankstar;
    
	/// <summary>
	/// The bind result is kept in these fields until the request query finishes;
	/// SendFBRequestUsersResponse reads all three.
	/// </summary>
	private int _hold_num;
	private string _hold_message;
	private bool _hold_is_reward;

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// Clears the shared login flag on GalletecFb before the base setup runs.
		GalletecFb.Instance.ISFblogin = false;
		base.Awake();
	}

	public override void Init()
	{
        // The invite button is re-enabled each time the scene is set up.
        _fbbutton.IsEnabled = true;

        base.Init();
	}

	public override void InitAsync(Action onComplete)
	{
		// The success flag of the atlas load is ignored, so setup completes whether or not the
		// atlas loaded.
		LoadAssetBundleAtlas((bool success) =>
		{
			InitAfterLoadAtlas(onComplete);
		});
	}

	void InitAfterLoadAtlas(Action onComplete)
	{
		base.InitAsync(onComplete);
	}

	public override void StartScene()
	{
        // base.StartScene is not called here; it runs at the end of SendFBRequestUsersResponse,
        // after the server data has filled the screen.
        FbRequestInit();
    }
    
    void FbRequestInit()
    {
        // Sends the user id from the current login info; on success the server's invite count,
        // message and reward flag arrive in SendFBBindResponse.
        FBService.New().SendFBBind(GalleTec.FBAPI.GetFBLoginInfo().userID, SendFBBindResponse, (meta) =>
        {
            DialogWindow.Open(Localization.instance.Get("Fb_error_title"), Localization.instance.Get("connection_error_title"));
        });
	}

    void SendFBBindResponse(int invite_num, string msg, bool is_reward)
    {
        _hold_num = invite_num;
        _hold_message = msg;
        _hold_is_reward = is_reward;
        OnFbRequestQuery();
    }

	private void OnFbRequestQuery()
	{
        Debug.Log("OnFbRequestQuery");
        GalleTec.FBAPI.AppRequesetsQuery(OnFbRequestQueryRespone, null);
	}

    private void OnFbRequestQueryRespone(bool isSuccess, object userData)
    {
        Debug.Log("OnFbRequestQueryRespone");
        // On a failed query an error is shown and the screen is filled from the bind result alone.
        if (isSuccess)
        {
            GalleTec.FBAPI.FBAppRequestQueryInfo fbRequestIDs = GalleTec.FBAPI.GetFBAppRequestQueryInfo();

            Debug.Log(fbRequestIDs.giftJson);
            Debug.Log(fbRequestIDs.fbAppRequests.Length);
            // Ids are prepended, so the newest entry comes first: requests from A, B and C give
            // "C,B,A". Null entries are skipped and add nothing.
            string fromIDs = string.Empty;
            for (int i = 0; i < fbRequestIDs.fbAppRequests.Length; i++)
            {
                if (fbRequestIDs.fbAppRequests[i] == null)
                {
                    continue;
                }
                Debug.Log(JsonUtility.ToJson(fbRequestIDs.fbAppRequests[i]));
                if (fromIDs == string.Empty)
                {
                    fromIDs = fbRequestIDs.fbAppRequests[i].fromID;
                }
                else
                {
                    fromIDs = fbRequestIDs.fbAppRequests[i].fromID + "," + fromIDs;
                }
                // Each request is deleted as soon as its sender is read, with no callback, so the
                // loop does not wait for the deletes.
                GalleTec.FBAPI.AppRequesetsDelete(fbRequestIDs.fbAppRequests[i].requestID, null);
            }
            Debug.Log("OnFbRequestQueryRespone is Success: " + fromIDs);
            // With no usable requests, the server call is skipped and the screen is filled at
            // once.
            if (fromIDs != string.Empty)
            {
                FBService.New().SendFBRequestUsers(fromIDs, SendFBRequestUsersResponse, (meta) =>
                {
                    DialogWindow.Open(Localization.instance.Get("Fb_error_title"), Localization.instance.Get("connection_error_title"));
                });
            }
            else
            {
                SendFBRequestUsersResponse();
            }
        }
        else
        {
            DialogWindow.Open(Localization.instance.Get("Fb_error_title"), Localization.instance.Get("connection_error_title"));
            SendFBRequestUsersResponse();
        }
    }

    void SendFBRequestUsersResponse()
    {
        GalletecFb.Instance.SetShareButton(GalletecFb.EShareKind.RequestFriend, true, _fbbutton);
        _fbinvitlabel.text = string.Format(GalletecFb.Instance.Invite_Num_Message, _hold_num);
        int nextrank = -1;
        // The loop runs from the highest goal down, so nextrank ends as the lowest goal not yet
        // reached. With Invite_Range {1, 3, 5} and a count of 3: i=2 is unchecked and sets
        // nextrank to 2, then i=1 and i=0 are checked, giving nextrank 2. A count of 0 leaves
        // every box unchecked and nextrank 0. _fbcheckbox needs at least as many entries as
        // Invite_Range.
        for(var i = GalletecFb.Instance.Invite_Range.Length - 1; i >= 0; i--)
        {
            if (_hold_num >= GalletecFb.Instance.Invite_Range[i])
            {
                _fbcheckbox[i].spriteName = "check";
            }
            else
            {
                nextrank = i;
                _fbcheckbox[i].spriteName = "uncheck";
            }
        }
        // -1 means every goal was reached, so there is no next goal and the star is hidden.
        if (nextrank != -1)
        {
            _fbnextrankstar.gameObject.SetActive(true);
            // The star is moved under the next goal's checkbox parent and centred on it.
            _fbnextrankstar.transform.parent = _fbcheckbox[nextrank].transform.parent;
            _fbnextrankstar.transform.localPosition = Vector3.zero;
        }
        else
        {
            _fbnextrankstar.gameObject.SetActive(false);
        }
        
        base.StartScene();
        if (_hold_is_reward)
        {
            // The server message is used as a format string, and the invite count fills {0}.
            DialogWindow.Open(Localization.instance.Get("Fb_share_title"), string.Format(_hold_message, _hold_num));
        }
    }

	private void OnTapRequest()
	{
		GalletecFb.Instance.onFbRequestClick();
	}

    private void OnTapNote()
    {
        // Shows the shared notice text under the friend-request title.
        DialogWindow.Open(Localization.instance.Get("FB_RequestFriend"), GalletecFb.Instance.NoticeMessage);
    }
}
