using System;
using UnityEngine;

using FPNumerics;

/// <summary>
/// Simple structure that represents a 2D rectangle using FixedVector2 for its minimum and maximum bounds.
/// </summary>
[Serializable]
public class FixedRect
{
	/// <summary>
	/// The rectangle is assumed to be normalised, with min no greater than max on both axes; Size,
	/// CanFit and the inside tests give meaningless results otherwise.
	/// </summary>
	public FixedVector2 min = FixedVector2.Zero;
	public FixedVector2 max = FixedVector2.Zero;

	/// <summary>
	/// Create an empty FixedRect
	/// </summary>
	public FixedRect()
	{
	}

	/// <summary>
	/// Create a FixedRect which is identical to otherRect
	/// </summary>
	/// <param name="otherRect"></param>
	public FixedRect(FixedRect otherRect)
	{
		this.min = otherRect.min;
		this.max = otherRect.max;
	}

	/// <summary>
	/// Gets or sets the center point of the rectangle, keeping the size the same.
	/// </summary>
	/// <value>The center.</value>
	public FixedVector2 Centre
	{
		get
		{
			return (min + max) / FixedFloat.FromIntValue(2);
		}
	    set
	    {
	        // Shifting both corners by the same offset moves the rectangle while keeping max - min
	        // unchanged, e.g. min (0,0), max (4,2) moved to centre (5,5) gives min (3,4), max
	        // (7,6).
	        var offset = value - Centre;
            min += offset;
            max += offset;
	    }
	}

	/// <summary>
	/// Gets the size of the rectangle
	/// </summary>
	/// <value>The size.</value>
	public FixedVector2 Size
	{
        get { return (max - min); }
	}
    /// <summary>
    /// Clamps each axis on its own, so a point inside returns unchanged and a point outside lands
    /// on the nearest edge or corner.
    /// </summary>
    public FixedVector2 GetClosestPoint(FixedVector2 point)
    {
        FixedVector2 closestPoint = point;

        // if this point is outside horizontally
        if (closestPoint.x < min.x)
        {
            closestPoint.x = min.x;
        }
        else if (closestPoint.x > max.x)
        {
            closestPoint.x = max.x;
        }

        // if this point is outside vertically
        if (closestPoint.y < min.y)
        {
            closestPoint.y = min.y;
        }
        else if (closestPoint.y > max.y)
        {
            closestPoint.y = max.y;
        }

        return closestPoint;
    }

    /// <summary>
    /// Compares sizes only, not positions, so a rectangle of equal size fits.
    /// </summary>
    public bool CanFit(FixedRect rect)
    {
        return rect.Size.x <= Size.x && rect.Size.y <= Size.y;
    }

    /// <summary>
    /// Returns where rect's centre would have to be for it to sit inside this rectangle, pushing it
    /// in from whichever side it sticks out of. When rect is wider than this rectangle, only the
    /// min side is applied.
    /// </summary>
    public FixedVector2 GetClosestCentrePoint(FixedRect rect)
    {
        var closestCentrePoint = rect.Centre;
        // if the rect is outside horizontally
        if (rect.min.x < min.x)
        {
            closestCentrePoint.x = min.x + (closestCentrePoint.x - rect.min.x);
        }
        else if (rect.max.x > max.x)
        {
            closestCentrePoint.x = max.x - (rect.max.x - closestCentrePoint.x);
        }

        // if the rect is outside vertically
        if (rect.min.y < min.y)
        {
            closestCentrePoint.y = min.y + (closestCentrePoint.y - rect.min.y);
        }
        else if (rect.max.y > max.y)
        {
            closestCentrePoint.y = max.y - (rect.max.y - closestCentrePoint.y);
        }

        return closestCentrePoint;
    }

    /// <summary>
    /// Zero for any point inside or on the border, because the closest point is then the point
    /// itself.
    /// </summary>
    public FixedFloat PointDistance(FixedVector2 point)
    {
        return (GetClosestPoint(point) - point).magnitude;
    }

    /// <summary>
    /// Does another rectangle intersect this rectangle?
    /// </summary>
    /// <param name="region">The other rectangle</param>
    /// <returns>True if any portion of the two rectangles intersect</returns>
    public bool Overlaps(FixedRect region)
    {
        // Strict comparisons, so rectangles that only share an edge or a corner do not count as
        // overlapping, unlike IsInside, which includes borders.
        return region.max.x > this.min.x &&
                region.min.x < this.max.x &&
                region.max.y > this.min.y &&
                region.min.y < this.max.y;
    }

    /// <summary>
    /// Determines if a point is inside this rectangle including borders
    /// </summary>
    /// <param name="point">Point to check inside</param>
    /// <returns>True if point is within or on the border of this rectangle</returns>
    public bool IsInside(FixedVector2 point)
    {
        return (point.x >= min.x &&
                point.x <= max.x)
                &&
                (point.y >= min.y &&
                point.y <= max.y);
    }
}
