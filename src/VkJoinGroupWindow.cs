/*
 * Builds a two-button window from the VkJoinGroupWindow prefab and lifts its canvas above every
 * other canvas. Each button runs its callback and then closes the window, and Close drops the
 * canvas from UIManager's list before destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class VkJoinGroupWindow : MonoBehaviour
{
    public Text titleText;
    public Button openPageButton;
    public Button joinButton;

    /// <summary>
    /// Needs a prefab named "VkJoinGroupWindow" with this component in a Resources folder.
    /// </summary>
    public static VkJoinGroupWindow Show(string title, System.Action openPage, System.Action join)
    {
        VkJoinGroupWindow window = Instantiate(Resources.Load<VkJoinGroupWindow>("VkJoinGroupWindow"));
        UIManager.SetToFront(window.GetComponent<Canvas>());
        window.titleText.text = title;
        // The callback runs first, so a callback that throws leaves the window open.
        window.openPageButton.onClick.AddListener(() => { openPage(); window.Close(); });
        window.joinButton.onClick.AddListener(() => { join(); window.Close(); });
        return window;
    }

    void Close()
    {
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
}
