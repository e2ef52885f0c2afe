using UnityEngine;

public class AppInfo
{
    public static readonly AppInfo Instance = new AppInfo();

    // A paused game stands still: time runs at scale 0.
    public bool Pause
    {
        get { return Time.timeScale == 0; }
        set { Time.timeScale = value ? 0 : 1; }
    }
}
