using System.Collections.Generic;

/// <summary>
/// A data table that is a curve: each entry is one point (X, Y), and the curve runs in straight
/// lines between the points, in order of X. Before the first point it keeps the first Y, after
/// the last it goes on at the slope of the last two points. Subclasses name the table and the two
/// keys of a point.
/// </summary>
public abstract class CurveData<T> : GameData<T> where T : CurveData<T>, new()
{
    private List<double> _x = new List<double>();
    private List<double> _y = new List<double>();

    protected abstract string XKey();

    protected abstract string YKey();

    public override void Clear()
    {
        _x.Clear();
        _y.Clear();
    }

    public override void LoadEntry()
    {
        double x = GetFloat(XKey(), 0.0f);
        double y = GetFloat(YKey(), 0.0f);

        // Kept in order of X whatever the order of the entries.
        int index = 0;
        while (index < _x.Count && _x[index] <= x)
        {
            index++;
        }
        _x.Insert(index, x);
        _y.Insert(index, y);
    }

    protected double Evaluate(double x)
    {
        if (_x.Count == 0)
        {
            return 0.0;
        }

        if (_x.Count == 1 || x <= _x[0])
        {
            return _y[0];
        }

        int upper = 1;
        while (upper < _x.Count - 1 && x > _x[upper])
        {
            upper++;
        }

        int lower = upper - 1;
        double span = _x[upper] - _x[lower];
        if (span <= 0.0)
        {
            return _y[upper];
        }

        return _y[lower] + (x - _x[lower]) * (_y[upper] - _y[lower]) / span;
    }
}
