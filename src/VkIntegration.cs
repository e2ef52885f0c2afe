using UnityEngine;

 
/// <summary>
/// Settings asset for the VK link, shared through Instance.
/// </summary>
public class VkIntegration : ScriptableObject
{       
    private const string VkIntegrationPath = "Resources";
    private const string VkIntegrationAssetName = "VkIntegration";
    private const string VkIntegrationAssetExtension = ".asset";

    private static VkIntegration instance;
    
    // id vk-группы игровой площадки. Удалять нельзя! Используетс для того, чтобы была возможность заглянуть на площадку из игры
    public string IdGroupPlatform;

    // id группы игры
    public string IdGroupGame;
    
    //Текст приглашения
    public string TextInvite;

    public Sprite DefaultPhoto;

    public static VkIntegration Instance
    {
        get
        {
            // Loads the asset named "VkIntegration" from any Resources folder once. If there is
            // none, an empty in-memory instance is created instead and never saved.
            if (instance == null)
            {
                instance = Resources.Load<VkIntegration>(VkIntegrationAssetName);
                if (instance == null)
                {
                    instance = VkIntegration.CreateInstance<VkIntegration>();                    
                }
            }
            return instance;
        }
    }    
}
