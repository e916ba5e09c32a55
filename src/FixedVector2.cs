/*
 * Adds, subtracts and divides each axis with FixedFloat arithmetic, so its rounding and truncation
 * apply per component; equality and hashing compare both raw components.
 */
using System;

/// <summary>
/// A pair of fixed-point numbers; a value type, so copies can be changed on their own.
/// </summary>
public struct FixedVector2 : IEquatable<FixedVector2>
{
    public FixedFloat x;
    public FixedFloat y;

    public static readonly FixedVector2 Zero = new FixedVector2();

    public FixedVector2(FixedFloat x, FixedFloat y)
    {
        this.x = x;
        this.y = y;
    }

    public FixedFloat magnitude
    {
        get
        {
            FixedFloat squared = x * x + y * y;
            // x*x + y*y is already in ten-thousandths; multiplying its raw value by Scale before
            // the double square root leaves the root in ten-thousandths, e.g. (3, 4): squared raw
            // 250000, times 10000 is 2.5e9, root 50000, so 5.0.
            return FixedFloat.FromFixedValue((long)Math.Round(Math.Sqrt((double)squared.FixedValue * FixedFloat.Scale)));
        }
    }

    public static FixedVector2 operator +(FixedVector2 a, FixedVector2 b)
    {
        return new FixedVector2(a.x + b.x, a.y + b.y);
    }

    public static FixedVector2 operator -(FixedVector2 a, FixedVector2 b)
    {
        return new FixedVector2(a.x - b.x, a.y - b.y);
    }

    public static FixedVector2 operator /(FixedVector2 a, FixedFloat b)
    {
        // Each axis uses FixedFloat division, so a zero divisor throws.
        return new FixedVector2(a.x / b, a.y / b);
    }

    public static bool operator ==(FixedVector2 a, FixedVector2 b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(FixedVector2 a, FixedVector2 b)
    {
        return !(a == b);
    }

    public bool Equals(FixedVector2 other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is FixedVector2 && this == (FixedVector2)obj;
    }

    public override int GetHashCode()
    {
        return x.GetHashCode() * 31 + y.GetHashCode();
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
