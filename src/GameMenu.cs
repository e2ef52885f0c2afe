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

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the end of the game; accepting the dialog replays.
    /// </summary>
    public void OnEnd(bool win, int gold, int xp, WinnerPrize prize)
    {
        GTADialogWindow.Show(XLocalization.Get(win ? "GameMenu_win" : "GameMenu_lose"), XLocalization.Get("GameMenu_replay"), gold, xp, () =>
        {
            if (OnReplaySuccess != null)
                OnReplaySuccess();
        });
    }
}
