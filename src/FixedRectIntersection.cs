using UnityEngine;

using FPNumerics;

/*
   The Cohen-Sutherland Algorithm computes the set of intervals on the line that intersect with the Rectangle.
*/

/// <summary>
/// Finding an intersection point with a line and a 2D rectngle.
/// </summary>
public static class FixedRectIntersection
{
    private const int Left = 1;
    private const int Right = 2;
    private const int Bottom = 4;
    private const int Top = 8;

    /// <summary>
    /// Each bit marks one side the point lies beyond; a point on the border counts as inside.
    /// Left/Right and Bottom/Top exclude each other, so a corner region sets two bits.
    /// </summary>
    private static int GetOutCode(FixedVector2 min, FixedVector2 max, FixedVector2 p)
    {
        int code = 0; // initialised as being inside of [[clip window]]

        if (p.x < min.x) // to the left of clip window
        {
            code |= Left;
        }
        else if (p.x > max.x) // to the right of clip window
        {
            code |= Right;
        }
        if (p.y < min.y) // below the clip window
        {
            code |= Bottom;
        }
        else if (p.y > max.y) // above the clip window
        {
            code |= Top;
        }

        return code;
    }

    /// <summary>
    /// Cohen-Sutherland clipping algorithm clips a line from
    /// P0(x0, y0) to P1(x1, y1) against a rectangle with 
    /// diagonal from (xmin, ymin) to (xmax, ymax).
    /// </summary>
    /// <returns>number of points found.</returns>
    public static int GetLineIntersections(FixedVector2 min, FixedVector2 max, FixedVector2 p0, FixedVector2 p1, FixedVector2[] intersectionResults)
    {
        int outcode0 = GetOutCode(min, max, p0);
        int outcode1 = GetOutCode(min, max, p1);

        var ip0 = p0;
        var ip1 = p1;
        FixedFloat x = FixedFloat.Zero, y = FixedFloat.Zero;
        int results = 0;
        var done = false;

        // Each pass moves one outside endpoint onto a clip edge and recomputes its outcode, so the
        // loop ends once both ends are inside or both lie beyond a shared side.
        while (true)
        {
            // Bitwise OR is 0. Trivially accept and get out of loop
            if ((outcode0 | outcode1) == 0)
            {
                done = true;
                break;
            }
            // Bitwise AND is not 0. Trivially reject and get out of loop
            if ((outcode0 & outcode1) != 0)
            {
                break;
            }
            // failed both tests, so calculate the line segment to clip
            // from an outside point to an intersection with clip edge
            // At least one endpoint is outside the clip rectangle; pick it.
            var outcodeOut = (outcode0 != 0) ? outcode0 : outcode1;

            // Now find the intersection point;
            // use formulas:
            //   slope = (y1 - y0) / (x1 - x0)
            //   x = x0 + (1 / slope) * (ym - y0), where ym is ymin or ymax
            //   y = y0 + slope * (xm - x0), where xm is xmin or xmax
            // No need to worry about divide-by-zero because, in each case, the
            // outcode bit being tested guarantees the denominator is non-zero
            if ((outcodeOut & Top) != 0) // point is above the clip window
            {
                // The formulas use the already clipped p0 and p1, which are still on the original
                // line, so later passes stay on the same segment.
                x = p0.x + (p1.x - p0.x) * (max.y - p0.y) / (p1.y - p0.y);
                y = max.y;
            }
            else if ((outcodeOut & Bottom) != 0) // point is below the clip window
            {
                x = p0.x + (p1.x - p0.x) * (min.y - p0.y) / (p1.y - p0.y);
                y = min.y;
            }
            else if ((outcodeOut & Right) != 0) // point is to the right of the clip window
            {
                y = p0.y + (p1.y - p0.y) * (max.x - p0.x) / (p1.x - p0.x);
                x = max.x;
            }
            else if ((outcodeOut & Left) != 0) // point is to the left of the clip window
            {
                y = p0.y + (p1.y - p0.y) * (min.x - p0.x) / (p1.x - p0.x);
                x = min.x;
            }

            // Now we move outside point to intersection point to clip
            // and get ready for next pass.
            if (outcodeOut == outcode0)
            {
                p0.x = x;
                p0.y = y;
                outcode0 = GetOutCode(min, max, p0);
            }
            else
            {
                p1.x = x;
                p1.y = y;
                outcode1 = GetOutCode(min, max, p1);
            }
        }

        // Only endpoints that were moved are reported, so an endpoint already inside the rectangle
        // is not an intersection. The result holds 0, 1 or 2 points in p0-then-p1 order, so
        // intersectionResults needs room for two.
        if (done)
        {
            // line is accepted
            if (ip0 != p0)
            {
                intersectionResults[results] = p0;
                results++;
            }
            if (ip1 != p1)
            {
                intersectionResults[results] = p1;
                results++;
            }
        }

        return results;
    }


    // Cohen–Sutherland clipping algorithm clips a line from
    // P0 = (x0, y0) to P1 = (x1, y1) 
    // against a rectangle with diagonal from (xmin, ymin) to (xmax, ymax).
    public static int GetLineIntersections(FixedRect rect, FixedVector2 p0, FixedVector2 p1, FixedVector2[] intersectionResults)
    {
        // Uses the rectangle's min and max corners as the clip window.
        return GetLineIntersections(rect.min, rect.max, p0, p1, intersectionResults);
    }
}
