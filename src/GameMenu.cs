using UnityEngine;

public enum WinnerPrize
{
    EMPTY,
}

public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    // The HUD panel; ending comics are placed on it.
    public GameObject userPanel;

    public event System.Action OnReplaySuccess;

    GTADialogWindow endDialog;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Pauses the game and shows its end once; accepting the dialog lifts the pause and replays.
    /// </summary>
    public void OnEnd(bool win, int gold, int xp, WinnerPrize prize)
    {
        if (endDialog)
            return;
        AppInfo.Instance.Pause = true;
        endDialog = GTADialogWindow.Show(XLocalization.Get(win ? "GameMenu_win" : "GameMenu_lose"), XLocalization.Get("GameMenu_replay"), gold, xp, () =>
        {
            AppInfo.Instance.Pause = false;
            if (OnReplaySuccess != null)
                OnReplaySuccess();
        });
    }
}
