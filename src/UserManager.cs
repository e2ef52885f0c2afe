using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card of the signed-in VK user.
/// </summary>
public class UserManager : MonoBehaviour
{
    public Text t;
    public VKUser friend;
    public RawImage photo;

    public void setUpImage(Texture2D texture)
    {
        photo.texture = texture;
    }
}
