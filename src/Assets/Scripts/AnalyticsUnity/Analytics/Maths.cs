/*
 * Geometry helpers on 2D points: midpoints, distances, angles of points seen from a centre, a
 * mean, and a same-side test used to check whether a point lies in a triangle.
 */
using UnityEngine;
using System.Collections.Generic;

public class Maths
{
    public Maths()
    {
       
    }

    public Vector2 Center(Vector2 p1, Vector2 p2)
    {
        return new Vector2((p1.x + p2.x) / 2, (p1.y + p2.y) / 2);
    }

    public double getTheta(Vector2 center, Vector2 pB, Vector2 pS)
    {
        Vector2 A2 = pS - center;
        Vector2 B2 = pB - center;
        double beta2 = Mathf.Atan2(A2.y, A2.x);
        double alpha2 = Mathf.Atan2(B2.y, B2.x);
        double phi = beta2 - alpha2;

        // Folds the angle difference into 0 to 180 degrees, so opposite directions give the same
        // result. For example, beta2 = -π/2 and alpha2 = 0 give phi = -π/2, which becomes π/2,
        // returned as 90.
        while (phi < 0)
            phi += Mathf.PI;
        if (phi > Mathf.PI)
            phi -= Mathf.PI;
        return (phi * 180 / Mathf.PI);
    }

    public double getAlpha(Vector2 center, Vector2 pB, Vector2 pA, Vector2 pC)
    {

        Vector2 p1, p2 = new Vector2();

        // Builds the line through pA and pB as y = m*x + c. pC below that line picks pA as p2,
        // otherwise pB. The result is the direction of p2 from center, in degrees between -180 and
        // 180.
        float m = (pA.y - pB.y) / (pA.x - pB.x);
        float c = pA.y - m * pA.x;

        if (pC.y < m * pC.x + c)
        {
            p2 = pA;
            p1 = pB;
        }
        else
        {
            p2 = pB;
            p1 = pA;
        }

        Vector2 g = p2 - center;
        double ag = Mathf.Atan2(g.y, g.x);

        return (ag * 180 / Mathf.PI);

    }

    public float getSqDist(Vector2 point1, Vector2 point2)
    {
        float dx = point1.x - point2.x;
        float dy = point1.y - point2.y;
        return (dx * dx + dy * dy);
    }

    public float getDist(Vector2 point1, Vector2 point2)
    {
        float dx = point1.x - point2.x;
        float dy = point1.y - point2.y;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    public float getMoy(List<float> nbr)
    {
        float res = 0;
        foreach (float f in nbr)
        {
            res += f;
        }
        // An empty list divides 0 by 0 and returns NaN.
        return res / nbr.Count;
    }

    public bool SameSide(Vector2 p1, Vector2 p2, Vector2 A, Vector2 B)
    {
        Vector3 cp1 = Vector3.Cross(new Vector3(B.x - A.x, B.y - A.y, 0), new Vector3(p1.x - A.x, p1.y - A.y, 0));
        Vector3 cp2 = Vector3.Cross(new Vector3(B.x - A.x, B.y - A.y, 0), new Vector3(p2.x - A.x, p2.y - A.y, 0));
        // Compares the two cross products with AB. A zero dot product counts as the same side, so
        // points on line AB pass.
        return Vector3.Dot(cp1, cp2) >= 0;
    }

    public bool PointInTriangle(Vector2 p, Vector2 A, Vector2 B, Vector2 C)
    {
        // p counts as inside, edges included, when it lies on the same side of each edge as the
        // opposite vertex.
        return SameSide(p, A, B, C) && SameSide(p, B, A, C) && SameSide(p, C, A, B);
    }


}
