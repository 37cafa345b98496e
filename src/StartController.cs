using UnityEngine;

/// <summary>
/// Editor-only marker: a red line 300 units along X from the start point.
/// </summary>
public class StartController : MonoBehaviour {
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(300, 0));
    }
}
