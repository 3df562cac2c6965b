/*
 * Creates on demand a persistent GameObject that carries this component, starts a MyCard purchase
 * through the Android activity, and receives the native reply as a Unity message in
 * OnCallBackMyCard. The caller's callback is kept in a pool keyed by CallbackType, so only one
 * pending request per type can exist, and the pack leaves the pool when its callback fires. On
 * platforms other than Android and iOS, the callback fires at once with false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace GalleTec
{
    public class MYCARDAPI : MonoBehaviour
    {
        /// <summary>
        /// 初始化接口
        /// </summary>
        public static void Init()
        {
            // Init only forces the singleton and its GameObject to exist.
            _instance = Instance();
        }

        /// <summary>
        /// The name passed to the activity must match the object created in Instance for the reply
        /// to reach OnCallBackMyCard.
        /// </summary>
        const string GAME_OBJECT_NAME = "_GalleTecMYCARDRuntime";
        public static MYCARDAPI _instance;
        public static MYCARDAPI Instance()
        {
            if (_instance == null)
            {
                GameObject go = new GameObject(GAME_OBJECT_NAME);
                _instance = go.AddComponent<MYCARDAPI>();
                // Keeps the receiver alive across scene loads so that a reply arriving after a
                // scene change still finds it.
                GameObject.DontDestroyOnLoad(go);
                Utilities.DebugLog ("GalleTec MYCARDAPI Initialized");
            }
            return _instance;
        }

        #region MY CARD API
        /// <summary>
        /// 发起MyCard支付
        /// </summary>
        /// <param name="type">种类 sms pc</param>
        /// <param name="uid">UID</param>
        /// <param name="serverId">服务器ID</param>
        /// <param name="callBack">回调</param>
        /// <param name="userData">用户数据</param>
        public static void PurchaseMyCard(string type, string uid, string serverId, OnCallback callBack, object userData = null)
        {
            // If a MyCard pack is already pending, the returned pack is detached with no callback,
            // so this call's callBack never fires.
            ListenPack pack = Instance().createListenPack(callBack, CallbackType.MyCard, userData);
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject jo;
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }

                // On Android, any other type string calls nothing and leaves the pack pending in
                // the pool.
                if (type == "type_small_Payment")
                {
                    Utilities.DebugLog ("SMALL_PAYMENT");
                    // Passes this object's name and the handler's name so the reply can be sent
                    // back.
                    jo.Call("PurchaseMyCard_SmallPay", uid, serverId, GAME_OBJECT_NAME, "OnCallBackMyCard");
                }
                else if (type == "type_serial_Number")
                {
                    Utilities.DebugLog ("SERIAL_NUMBER");
                    jo.Call("PurchaseMyCard_SerialNumber", uid, serverId, GAME_OBJECT_NAME, "OnCallBackMyCard");
                }

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            else
            {
                Utilities.DebugLog ("WebLogin only works on iOS mobile devices");
                // Reports failure at once, which also removes the pack from the pool.
                Instance().CallAction(pack, false, userData);
            }
        }

        /// <summary>
        /// mycard回调
        /// </summary>
        /// <param name="arg">Argument.</param>
        void OnCallBackMyCard(string arg)
        {
            Utilities.DebugLog(arg);
            Hashtable res = (Hashtable)MiniJSON.jsonDecode(arg);
            int code = Utilities.LoadInt(res["code"], 0);
            ListenPack pack = GetListenPack(CallbackType.MyCard);
            object userData = pack != null ? pack.userData : null;//用户数据
            // Only code -11 is acted on: it records the code and reports failure. For any other
            // code, no callback runs and the pack stays pooled.
            if (code == -11)
            {
				mMyCardInfo.code = Utilities.LoadInt(res["code"], 0);
                CallAction(pack, false, userData);
            }
        }
	public class MyCardInfo{
		public int code;

		public MyCardInfo(){
			this.code = 0;
		}
	}
	/// <summary>
	/// Holds the last code handled in OnCallBackMyCard and starts at 0.
	/// </summary>
	MyCardInfo mMyCardInfo = new MyCardInfo ();
	    public static MyCardInfo GetMyCardInfo() { return Instance ().mMyCardInfo; }
	#endregion

	#region 辅助类
	#region 返回委托、结果类、pack
	public delegate void OnCallback(bool isSuccess, object userData);//返回调用
	
	/// <summary>
	/// The numeric value doubles as the pool key and as the packID.
	/// </summary>
	public enum CallbackType
	{
		MyCard = 1,					//MyCard
	}
	
	class ListenPack
	{
		public int packID;						//消息类型
		public OnCallback callback;				//返回函数
		public object userData; //用户数据
		public void callAction(bool isSuccess, object userData)
		{
			// Removal is by packID, so a detached pack, whose ID stays 0, removes nothing.
			if (MYCARDAPI.Instance().listenPackPool != null)
				MYCARDAPI.Instance().listenPackPool.Remove(packID);
			if (callback != null)
				callback(isSuccess, userData);
		}
		
		public void callNoAction()
		{
			if (MYCARDAPI.Instance().listenPackPool != null)
				MYCARDAPI.Instance().listenPackPool.Remove(packID);
		}
	};
	
	/// <summary>
	/// Stays null until the first pack is registered, then holds at most one entry per
	/// CallbackType.
	/// </summary>
	Dictionary<int, ListenPack> listenPackPool;

	ListenPack createListenPack(OnCallback callback, CallbackType type) { return createListenPack(callback, type, null); }
	
	ListenPack createListenPack(OnCallback callback, CallbackType type, object userData)
	{
		ListenPack pack = new ListenPack();
		// This duplicate check keeps Add from throwing on an existing key.
		if (GetListenPack(type) == null)
		{
			pack.packID = (int)type;
			pack.callback = callback;
			pack.userData = userData;
			if (Instance().listenPackPool == null) Instance().listenPackPool = new Dictionary<int, ListenPack>();
			Instance().listenPackPool.Add(pack.packID, pack);
		}
		else
			Utilities.DebugLog("Listen Pack already existed");
		
		// The pack is returned even when it was not registered.
		return pack;
	}
	
	ListenPack GetListenPack(CallbackType type)
	{
		int retKey = (int)type;
		if (Instance().listenPackPool == null || !Instance().listenPackPool.ContainsKey(retKey))
		{
			return null;
		}
		
		return Instance().listenPackPool[retKey];
	}
	
	/// <summary>
	/// A null pack, such as one from GetListenPack with nothing pending, is ignored.
	/// </summary>
	void CallAction(ListenPack pack, bool isSuccess, object userData)
	{
		if (pack != null)
			pack.callAction(isSuccess, userData);
	}
	#endregion
	#endregion
    }
}
