/*
 * Connects the scene to the VK plugin: it caches the plugin's settings, API instance and
 * downloader, sends users.get, friends.get, groups.join and apps.sendRequest calls, and handles
 * their callbacks. startWorkingWithVk is the main entry point: it calls Login when TokenValidFor
 * returns under 120, then requests the current user and four random friends. The user and friend
 * callbacks parse the JSON response, fill currentUser and friends, write names into UserManager
 * and FriendManager objects found in the scene, and queue photo downloads whose finish handlers
 * set each object's image. Login with a handler keeps one LoggedIn subscription from this
 * controller at a time, which LogOut removes.
 */
using com.playGenesis.VkUnityPlugin;
using com.playGenesis.VkUnityPlugin.MiniJSON;
using UnityEngine;
using System;
using System.Collections.Generic;


public class VkIntegrationController : MonoBehaviour
{
    public com.playGenesis.VkUnityPlugin.VkApi vkapi;    
    public Downloader d;    
    public VkSettings sets;
    public List<VKUser> friends = new List<VKUser>();
    public List<VKUser> currentUser = new List<VKUser>();    
    private Action LoggedInHandlerBase;

    void Start ()
    {
        // Start caches the settings, the API and the Downloader on the API's GameObject;
        // OnGetUserInfo, OnGet4FriendsCompleted and Get4FriendsDataFromVk use these fields, so
        // they must be set before those run.
        sets = com.playGenesis.VkUnityPlugin.VkApi.VkSetts;  
        vkapi = com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance;
        d = vkapi.gameObject.GetComponent<com.playGenesis.VkUnityPlugin.Downloader>();         
        // Data is requested here only for a user who is already logged in; otherwise it waits for
        // startWorkingWithVk to be called later, for example from VkIntegrationUI.ShowMainWindow.
        if (vkapi.IsUserLoggedIn)
        {
            startWorkingWithVk();    
        }
    }

    public bool IsUserLoggedIn()
    {
        // Fills the same three references as Start when they are still empty, so this works even
        // when called before Start, as VkIntegrationUI.Show can do.
        if (vkapi == null)
        {
            sets = com.playGenesis.VkUnityPlugin.VkApi.VkSetts;  
            vkapi = com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance;
            d = vkapi.gameObject.GetComponent<com.playGenesis.VkUnityPlugin.Downloader>();
        }
        return vkapi.IsUserLoggedIn;
    }

    /*
    Запрос информации о пользователе. В результате обновляется информация о пользователе текущей сессии
     */
    public void GetUserInfo()
    {
        // Asks for the logged-in user's own record with the photo_200 field; it uses the static
        // API instance and the current token's user_id, and the reply goes to OnGetUserInfo.
        VkApi.VkApiInstance.Call(new VKRequest()
        {
            url = "users.get?user_ids=" + VkApi.CurrentToken.user_id + "&fields=photo_200",   
            CallBackFunction = OnGetUserInfo

        });
    }

    /*
    Запрашивает вступление игрока в группу игры 
    */
    public void JoinGroup()
    {
        string idGroup = VkIntegration.Instance.IdGroupGame;        
        // The window gets two callbacks: one opens the group page in the browser by club id, the
        // other joins through the API via JoinGroupById.
        VkJoinGroupWindow.Show(XLocalization.Get("VK_game_group"), () => Application.OpenURL(string.Format("http://vk.com/club{0}", idGroup)), () => JoinGroupById(idGroup));        
    }

    /*
   Запрашивает вступление игрока в группу игровой площадки
   */
    public void JoinPlatformGroup()
    {
        string idGroup = VkIntegration.Instance.IdGroupPlatform;
        // Same flow as JoinGroup, but with the platform group id from the settings asset.
        VkJoinGroupWindow.Show(XLocalization.Get("VK_group_gamevk"), () => Application.OpenURL(string.Format("http://vk.com/club{0}", idGroup)), () => JoinGroupById(idGroup));
    }

    /*
    Метод для вступления в группу.
    Входные параметры:
    idGroup - Id(цифовой, без club) группы, в которую необходимо вступить
    */
    public void JoinGroupById(string idGroup)
    {        
        // The result is only logged by onJoinGroup; nothing else in the game changes on success or
        // failure.
        VkApi.VkApiInstance.Call(new VKRequest()
        {
            url = string.Format("groups.join?group_id={0}", idGroup),
            CallBackFunction = onJoinGroup
        });
    }

    /*
    Вызов окна приглашения 
    */
    public void Invite()
    {
        string idFriend = "1234567";
        Invite(idFriend);
    }

    /*
    Приглашение друга с id
    */
    public void Invite(string idFriend)
    {
        // TextInvite is used as a localization key, and the translated text is URL-escaped because
        // it goes into the query string, so a space becomes %20.
        string text = XLocalization.Get(VkIntegration.Instance.TextInvite);
        VkApi.VkApiInstance.Call(new VKRequest()
        {
            url = string.Format("apps.sendRequest?user_id={0}&text={1}&type=invite", idFriend, Uri.EscapeDataString(text)),
            CallBackFunction = OnInvite
        }
        );
    }
    

    private void OnInvite(VKRequest arg1)
    {
        // The invite result is only logged: the error message on failure, the raw response on
        // success.
        if (arg1.error != null)
        {
            Debug.Log(arg1.error.error_msg);
            return;
        }
        Debug.Log(arg1.response);
    }


    //Вступление в группу
    private void onJoinGroup(VKRequest arg1)
    {
        if (arg1.error != null)
        {
            // Unlike OnInvite, this logs the whole error JSON, not just the message.
            Debug.Log(arg1.error.fullJson);
            return;
        }
        Debug.Log(arg1.response);
    }

    private void OnGetUserInfo(VKRequest arg1)
    {
        if (arg1.error != null)
        {
            return;
        }
        // users.get replies as {"response":[{...}]}; only the first element is read because the
        // request names one user id. On an error currentUser keeps its old content.
        Dictionary<string, object> jr = Json.Deserialize(arg1.response) as Dictionary<string, object>;
        List<object> items = (List<object>)jr["response"];
        currentUser.Clear();
        currentUser.Add(VKUser.Deserialize(items[0])); 
        // The first UserManager found gets the name, the VKUser and later the photo; the
        // UserManager rides in CustomData so the handler knows which object to give the texture.
        UserManager[] users = FindObjectsOfType<UserManager>();
        Action<DownloadRequest> handler = downloadRequest => { 
            UserManager user = (UserManager)downloadRequest.CustomData[0];
            user.setUpImage(downloadRequest.DownloadResult.texture);
        };
        users[0].t.text = currentUser[0].first_name + " " + currentUser[0].last_name;
        users[0].friend = currentUser[0];
        DownloadRequest dr = new DownloadRequest()
        {
            url = currentUser[0].photo_200,
            onFinished = handler,
            CustomData = new object[] { users[0] }
        };
        d.download(dr);
    }

    /// <summary>
    /// The callback runs on the plugin's LoggedIn event, not when Login returns.
    /// </summary>
    public void Login(Action LogedInHandler)
    {
        // The handler is kept so LogOut, or the next Login, can unsubscribe the same delegate. It is
        // subscribed before Login so the LoggedIn event is not missed.
        vkapi.LoggedIn -= LoggedInHandlerBase;
        LoggedInHandlerBase = LogedInHandler;
        vkapi.LoggedIn += LoggedInHandlerBase;
        sets = com.playGenesis.VkUnityPlugin.VkApi.VkSetts;  
        vkapi = com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance;
        vkapi.Login();
    }

    /// <summary>
    /// Login without a callback, used by startWorkingWithVk; it leaves the stored LoggedIn handler
    /// unchanged.
    /// </summary>
    public void Login()
    {
        sets = com.playGenesis.VkUnityPlugin.VkApi.VkSetts;  
        vkapi = com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance;
        vkapi.Login();
    }
    public void LogOut()
    {
        // The stored handler is removed before logout; forceOAuth and revoke are then set on the
        // shared VkSettings object.
        vkapi.LoggedIn -= LoggedInHandlerBase;
        vkapi.Logout();
        sets.forceOAuth = true;
        sets.revoke = true;
    }
	
    public void startWorkingWithVk()
    {
        // Login is called when TokenValidFor returns under 120, but the two requests below are
        // still sent straight away without waiting for it.
        if (com.playGenesis.VkUnityPlugin.VKToken.TokenValidFor() < 120) Login();            
        GetUserInfo();
        Get4FriendsDataFromVk();
    }

    public void Get4FriendsDataFromVk()
    {
        // order=random with count=4 returns up to four random friends, each with photo_200.
        VKRequest req4 = new VKRequest()
        {
            url = "friends.get?user_id="  + VkApi.CurrentToken.user_id + "&order=random&count=4&fields=photo_200",
            CallBackFunction = OnGet4FriendsCompleted
        };                
        vkapi.Call(req4);    
    }


    private void OnGet4FriendsCompleted(VKRequest arg1)
    {
        // friends is replaced with a new empty list before the error check, so a failed request
        // leaves it empty.
        friends = new List<VKUser>();
        if (arg1.error != null)
        {            
            return;
        }
        Dictionary<string, object> jr = Json.Deserialize(arg1.response) as Dictionary<string, object>;
        // Unlike users.get, this reply is an object whose "items" array holds the friends.
        Dictionary<string, object> response = (Dictionary<string, object>)jr["response"];
        List<object> items = (List<object>)response["items"];
        foreach (var item in items)
        {            
            friends.Add(VKUser.Deserialize(item));
        }
        
        for (var f = 0; f < friends.Count; f++)
        {            
            // Friend f is paired with the f-th FriendManager found, so the scene needs at least as
            // many FriendManager objects as friends returned, at most four.
            FriendManager[] fm = FindObjectsOfType<FriendManager>();
            Action<DownloadRequest> handler = downloadRequest => { 
            FriendManager m = (FriendManager)downloadRequest.CustomData[0];
            m.setUpImage(downloadRequest.DownloadResult.texture);
            };
            fm[f].t.text =  friends[f].first_name + " " + friends[f].last_name;
            fm[f].friend = friends[f];
            DownloadRequest dr = new DownloadRequest()
            {
                url = friends[f].photo_200,
                onFinished = handler,
                CustomData = new object[] { fm[f] }
            };
            d.download(dr);
        }        
    }

    public void Back()
    {   
        // Unpauses before loading StarterScene, undoing the pause that VkIntegrationUI.Show sets.
        AppInfo.Instance.Pause = false;
        Application.LoadLevel("StarterScene");
    }
}
