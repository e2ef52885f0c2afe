using UnityEngine;

/// <summary>
/// Marks a quest's car: CarDetecting offers no enter button for it.
/// </summary>
public class QuestMoveToPoint : MonoBehaviour
{
}
