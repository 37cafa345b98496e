// Replacement of the spline component: a path through its child nodes in order, computed for real
// (straight segments between nodes, the parameter running 0..1 over the nodes).
using UnityEngine;

public class Spline : MonoBehaviour
{
    public Vector3 GetPositionOnSpline(float t)
    {
        int n = transform.children.Count;
        if (n < 2) return n == 1 ? transform.children[0].position : transform.position;
        float at = Mathf.Clamp01(t) * (n - 1);
        int i = Mathf.FloorToInt(Mathf.Clamp(at, 0, n - 2));
        return Vector3.Lerp(transform.children[i].position, transform.children[i + 1].position, at - i);
    }

    /// <summary>Samples start..end by step, then searches again around the best point with a step ten times finer.</summary>
    public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step)
    {
        float best = start;
        for (int k = 0; k < iterations; k++)
        {
            float bestDistance = float.MaxValue;
            for (float t = start; t <= end + step / 2; t += step)
            {
                float d = Vector3.Distance(point, GetPositionOnSpline(t));
                if (d < bestDistance) { bestDistance = d; best = Mathf.Clamp01(t); }
            }
            start = Mathf.Clamp01(best - step);
            end = Mathf.Clamp01(best + step);
            step /= 10;
        }
        return best;
    }
}
