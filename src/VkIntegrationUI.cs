/*
 * Runs the VK window as a singleton: ShowStatic and CloseStatic find a VkIntegrationUI already in
 * the scene or instantiate the prefab from Resources, then show or close it. Show brings its
 * canvas to the front through UIManager, pauses the app and, through a VkIntegrationController on
 * the same GameObject, opens the main window when logged in, which starts loading VK data, or the
 * logoutWindow panel otherwise. Close hides both panels, removes the canvas from UIManager and
 * unpauses. Escape closes the window only while its canvas is on top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class VkIntegrationUI : MonoBehaviour
{
    private const string PATH_TO_PREFAB = "VkIntegration";
    private const string PREFAB_NAME = "VkIntegrationUI";
    private const string PREFAB_NAME_LOGOUT = "VkIntegrationUI_logout";

    public RectTransform mainWindow;
    public RectTransform logoutWindow;

    public Text debugLog;

    /// <summary>
    /// Set only by Init, so Instance stays null until ShowStatic or CloseStatic has run once.
    /// </summary>
    private static VkIntegrationUI instance;
    public static VkIntegrationUI Instance
    {
        get { return VkIntegrationUI.instance; }
    }

    public AudioClip success;
    public AudioClip error;

    public enum VkIntegrationUIState
    {
        NOVIS,
        MAIN,
    }

    public VkIntegrationUIState state;

    private Canvas canvas;

    public static void ShowStatic()
    {
        if (Instance == null)
        {
            Init();
        }
        Instance.Show();
    }

    public static void CloseStatic()
    {
        if (Instance == null)
        {
            Init();
        }
        Instance.Close();
    }

    private static void Init()
    {
        // A VkIntegrationUI already in the scene is reused; only when none exists is the prefab
        // loaded from the VkIntegration folder under Resources and instantiated.
        VkIntegrationUI finded = FindObjectOfType<VkIntegrationUI>();
        if (finded != null)
        {
            instance = finded;
        }
        else
        {
            VkIntegrationUI prefab = Resources.Load<VkIntegrationUI>(Path.Combine(PATH_TO_PREFAB, PREFAB_NAME));
            instance = Instantiate<VkIntegrationUI>(prefab);
        }
    }

    void Awake()
    {
        // canvas is the handle UIManager uses for ordering, for removal and for the Escape check.
        canvas = GetComponent<Canvas>();        
    }

    void Start()
    {
    }

    public void Show()
    {       
        UIManager.SetToFront(canvas);
        // ChangeState(MAIN) already activates mainWindow; the login check below may switch to
        // logoutWindow instead.
        ChangeState(VkIntegrationUI.VkIntegrationUIState.MAIN);
        AppInfo.Instance.Pause = true;
        VkIntegrationController c = gameObject.GetComponent<VkIntegrationController>();
        // With no controller on this GameObject the state is still MAIN and the app stays paused,
        // but no login check runs.
        if (c != null)
        {
            if (c.IsUserLoggedIn())
            {
                ShowMainWindow();
            }
            else
            {
                ShowLogoutWindow();
            }
        }
    }

    public void Login_OnbuttonClick()
    {
        VkIntegrationController vkController = gameObject.GetComponent<VkIntegrationController>();
        if (vkController != null)
        {
            // The callback runs on LoggedIn and checks the login state again before showing the
            // main window.
            vkController.Login(() =>
            {
                if (vkController.IsUserLoggedIn())
                {
                    ShowMainWindow();                    
                }
            });
        }
    }

    public void Close()
    {
        mainWindow.gameObject.SetActive(false);
        logoutWindow.gameObject.SetActive(false);
        UIManager.Remove(canvas);
        ChangeState(VkIntegrationUI.VkIntegrationUIState.NOVIS);
        AppInfo.Instance.Pause = false;
    }

    public void ShowLogoutWindow()
    {
        mainWindow.gameObject.SetActive(false);
        logoutWindow.gameObject.SetActive(true);
    }

    public void LogoutAndShowLoginWindow()
    {        
        VkIntegrationController c = gameObject.GetComponent<VkIntegrationController>();
        if (c != null)
        {
            // Logs out first, then shows the logoutWindow panel, which is the panel Show uses for
            // a user who is not logged in.
            c.LogOut();
            ShowLogoutWindow();
        }
    }

    public void ShowMainWindow()
    {
        VkIntegrationController c = gameObject.GetComponent<VkIntegrationController>();
        if (c != null)        
        {
            // Each showing of the main window asks the controller to request user and friend data
            // again.
            c.startWorkingWithVk();            
        }
        mainWindow.gameObject.SetActive(true);
        logoutWindow.gameObject.SetActive(false);
    }

    private void UpdateCollectionUI()
    {
    }

    public bool isAccessOpen(string id)
    {  
        return false;
    }

    private int GetIndexItem(string id)
    {    
        return 0;
    }

    void Update()
    {
        // Escape acts only when this canvas is UIManager's top window, so a window stacked above
        // takes the key instead.
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    private void ChangeState(VkIntegrationUIState state)
    {
        this.state = state;
        // Only mainWindow follows the state here; logoutWindow keeps whatever it was set to.
        mainWindow.gameObject.SetActive(state == VkIntegrationUIState.MAIN);
        switch (state)
        {
            case VkIntegrationUIState.NOVIS:

                break;
            case VkIntegrationUIState.MAIN:
                UpdateCollectionUI();
                break;
        }
    }
}
