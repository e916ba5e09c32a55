/*
 * Rounds floats, doubles and parsed text to the nearest ten-thousandth once, on the way in, and
 * divides by Scale on the way out. Multiplication and division rescale by Scale around the integer
 * operation, truncating toward zero. Equality, ordering and hashing all use the same raw long, so
 * they always agree with each other.
 */
using System;
using System.Globalization;

/// <summary>
/// Deterministic fixed-point number: the raw value counts ten-thousandths, so FromFixedValue(400)
/// is 0.04. Arithmetic and comparisons work on the raw long, so every machine gets the same result.
/// </summary>
public struct FixedFloat : IComparable<FixedFloat>, IEquatable<FixedFloat>
{
    /// <summary>
    /// Ten-thousandths per unit; every conversion and the rescaling in * and / depend on this
    /// value.
    /// </summary>
    public const long Scale = 10000;

    /// <summary>
    /// The only state, so the default struct, and Zero, has raw value 0.
    /// </summary>
    private long _value;

    public static readonly FixedFloat Zero = new FixedFloat();
    public static readonly FixedFloat One = FromIntValue(1);
    /// <summary>
    /// Raw 572958 is 57.2958 degrees per radian, rounded to four places.
    /// </summary>
    public static readonly FixedFloat Rad2Deg = FromFixedValue(572958);

    public long FixedValue
    {
        get { return _value; }
    }

    public static FixedFloat FromFixedValue(long value)
    {
        FixedFloat result;
        result._value = value;
        return result;
    }

    public static FixedFloat FromIntValue(int value)
    {
        // Scale is a long, so the product is computed in long; e.g. 3 becomes raw 30000.
        return FromFixedValue(value * Scale);
    }

    public static FixedFloat FromFloatValue(float value)
    {
        // Widened to double, then rounded to the nearest ten-thousandth, e.g. 1.23456f becomes raw
        // 12346.
        return FromFixedValue((long)Math.Round((double)value * Scale));
    }

    public static FixedFloat FromDoubleValue(double value)
    {
        return FromFixedValue((long)Math.Round(value * Scale));
    }

    public static FixedFloat Parse(string text)
    {
        // The invariant culture makes "1.5" read the same on every device locale; malformed text
        // throws from double.Parse.
        return FromDoubleValue(double.Parse(text, CultureInfo.InvariantCulture));
    }

    public static FixedFloat Abs(FixedFloat value)
    {
        return FromFixedValue(Math.Abs(value._value));
    }

    public float ToFloat()
    {
        // The division is done in float, so raw 12346 comes back as about 1.2346 at float
        // precision.
        return (float)_value / Scale;
    }

    public double ToDouble()
    {
        return (double)_value / Scale;
    }

    public static implicit operator FixedFloat(int value)
    {
        return FromIntValue(value);
    }

    public static explicit operator float(FixedFloat value)
    {
        return value.ToFloat();
    }

    public static FixedFloat operator +(FixedFloat a, FixedFloat b)
    {
        return FromFixedValue(a._value + b._value);
    }

    public static FixedFloat operator -(FixedFloat a, FixedFloat b)
    {
        return FromFixedValue(a._value - b._value);
    }

    public static FixedFloat operator *(FixedFloat a, FixedFloat b)
    {
        // The product of two raw values carries Scale twice, so one division restores it; integer
        // division truncates, e.g. 1.5 * 0.0003 is 15000 * 3 / 10000 = 4, raw 4 (0.0004), where
        // the exact 0.00045 is cut.
        return FromFixedValue(a._value * b._value / Scale);
    }

    public static FixedFloat operator /(FixedFloat a, FixedFloat b)
    {
        // Scaling a up before dividing keeps the ten-thousandths, e.g. 1 / 3 is 10000 * 10000 /
        // 30000 = 3333 (0.3333), truncated; a raw zero divisor throws DivideByZeroException.
        return FromFixedValue(a._value * Scale / b._value);
    }

    public static bool operator ==(FixedFloat a, FixedFloat b)
    {
        return a._value == b._value;
    }

    public static bool operator !=(FixedFloat a, FixedFloat b)
    {
        return a._value != b._value;
    }

    public static bool operator <(FixedFloat a, FixedFloat b)
    {
        return a._value < b._value;
    }

    public static bool operator >(FixedFloat a, FixedFloat b)
    {
        return a._value > b._value;
    }

    public static bool operator <=(FixedFloat a, FixedFloat b)
    {
        return a._value <= b._value;
    }

    public static bool operator >=(FixedFloat a, FixedFloat b)
    {
        return a._value >= b._value;
    }

    public int CompareTo(FixedFloat other)
    {
        return _value.CompareTo(other._value);
    }

    public bool Equals(FixedFloat other)
    {
        return _value == other._value;
    }

    public override bool Equals(object obj)
    {
        // Only a boxed FixedFloat can be equal; any other boxed type, even a long with the same
        // raw value, is unequal.
        return obj is FixedFloat && Equals((FixedFloat)obj);
    }

    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public string ToString(string format)
    {
        // Formatting goes through double with the invariant culture, so the output does not depend
        // on the device locale.
        return ToDouble().ToString(format, CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
        return ToDouble().ToString(CultureInfo.InvariantCulture);
    }
}
