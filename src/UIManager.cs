using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The canvases of the open windows, the last one on top unless another active canvas stands in front of it.
/// </summary>
public static class UIManager
{
    static List<Canvas> windows = new List<Canvas>();

    public static void SetToFront(Canvas canvas)
    {
        windows.Remove(canvas);
        windows.Add(canvas);
        int maxOrder = 0;
        foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
            if (c != canvas)
                maxOrder = Mathf.Max(maxOrder, c.sortingOrder);
        canvas.sortingOrder = maxOrder + 1;
    }

    public static void Remove(Canvas canvas)
    {
        windows.Remove(canvas);
    }

    public static bool isTopWindow(Canvas canvas)
    {
        windows.RemoveAll(c => c == null);
        if (windows.Count == 0 || windows[windows.Count - 1] != canvas)
            return false;
        foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
            if (c.sortingOrder > canvas.sortingOrder)
                return false;
        return true;
    }
}
