/*
 * Samples a Catmull-Rom spline through the control points into points spaced a fixed distance
 * apart along the curve. Each segment is cut into small steps, and more steps come with greater
 * length and resolution. Step lengths are summed, and each time the sum passes spacing, a point is
 * placed back along the last step by the overshoot.
 */
using System.Collections.Generic;
using UnityEngine;

//关卡路径:经过各控制点的 Catmull-Rom 曲线
public class CurveCreator : MonoBehaviour
{
    public Vector2[] points;//控制点

    //沿曲线每隔 spacing 取一个点(含首尾控制点),resolution 越大采样越细
    public Vector2[] CalculateEvenlySpacedPoints(float spacing, float resolution = 1)
    {
        List<Vector2> list = new List<Vector2> { points[0] };
        Vector2 prev = points[0];
        float dst = 0;
        for (int i = 0; i < points.Length - 1; i++)
        {
            // At the ends the first or last control point is reused as the missing outer neighbor,
            // so the curve still runs through every point.
            Vector2 p0 = points[Mathf.Max(i - 1, 0)];
            Vector2 p1 = points[i];
            Vector2 p2 = points[i + 1];
            Vector2 p3 = points[Mathf.Min(i + 2, points.Length - 1)];
            // Example: a segment 2.5 units long at resolution 1 gives ceil(25) + 1 = 26 steps.
            int div = Mathf.CeilToInt(Vector2.Distance(p1, p2) * resolution * 10) + 1;
            for (int k = 1; k <= div; k++)
            {
                float t = k / (float)div;
                Vector2 p = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
                dst += Vector2.Distance(prev, p);
                while (dst >= spacing)
                {
                    //超出部分退回,得到等距点
                    float over = dst - spacing;
                    Vector2 np = p + (prev - p).normalized * over;
                    list.Add(np);
                    dst = over;
                    prev = np;
                }
                prev = p;
            }
        }
        if (Vector2.Distance(list[list.Count - 1], points[points.Length - 1]) > 0.001f)
        {
            list.Add(points[points.Length - 1]);
        }
        return list.ToArray();
    }
}
