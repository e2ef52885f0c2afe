using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card of one of the user's VK friends.
/// </summary>
public class FriendManager : MonoBehaviour
{
    public Text t;
    public VKUser friend;
    public RawImage photo;

    public void setUpImage(Texture2D texture)
    {
        photo.texture = texture;
    }
}
