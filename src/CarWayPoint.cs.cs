/*
 * Forms a directed graph of road waypoints, each listing the points it leads to. In the editor,
 * Clone extends the graph and gizmos show links, while GetNext picks a random outgoing link at
 * runtime.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CarWayPoint : MonoBehaviour
{
    public List<CarWayPoint> list_otm = new List<CarWayPoint>();

    [ContextMenu("Clone")]
    void CloneWaypoint()
    {
        // Instantiate copies list_otm too, so the clone's links are cleared and only this → clone
        // is added.
        var tt = Instantiate(this, transform.position, transform.rotation);
        tt.list_otm.Clear();
        list_otm.Add(tt);
        tt.transform.SetParent(transform.parent);
        tt.gameObject.name = "Waypoint";
    }

    void OnDrawGizmos()
    {
        // Gizmos are drawn only outside play mode.
        if (Application.isPlaying)
            return;
        Gizmos.color = new Color(1, 1, 1, 0.5f);
        Gizmos.DrawCube(transform.position, Vector3.one * 5);
        if (list_otm.Count > 0)
        {
            for (int i = 0; i < list_otm.Count; i++)
            {
                // A null link stops drawing of all later links.
                if (list_otm[i] == null)
                    return;
                Gizmos.color = Color.green;
                Vector3 v1 = transform.position + Vector3.up;
                Vector3 v2 = list_otm[i].transform.position + Vector3.up;
                Gizmos.DrawLine(v1, v2);
                Gizmos.color = Color.blue;
                var v_norm = (v2 - v1);
                var v_mag = v_norm.magnitude;
                v_norm = v_norm / v_mag;
                // Small blue cube 3 units before the destination shows link direction.
                Gizmos.DrawCube(v2 - v_norm * 3, Vector3.one);
            }
        }
    }

    /// <summary>
    /// Uniform pick, since the integer Random.Range excludes the maximum; an empty list throws.
    /// </summary>
    public CarWayPoint GetNext()
    {
        return list_otm[Random.Range(0, list_otm.Count)];
    }
}
