using UnityEngine;

/// <summary>
/// Marks an enemy of the player: it attacks the player from the start.
/// </summary>
public class AttakeOnPlayer : MonoBehaviour
{
    void Start()
    {
        GetComponent<AIChar>().SetAttakedTarged(CharParameters.inst.transform);
    }
}
