/*
 * Shares this object's transform with other scripts through a static field.
 */
using UnityEngine;

public class MainTerrain : MonoBehaviour
{
    public static Transform transformMainTerrain;

    void Awake()
    {
        // Set in Awake; each later instance's Awake overwrites it.
        transformMainTerrain = transform;
    }

}
