using System;

/// <summary>
/// The price in gold of skipping time (data/TimeGoldCost.json): points of Seconds to Gold.
/// Used to hurry a crate that is not open yet.
/// </summary>
public class CurveData_TimeGoldCost : CurveData<CurveData_TimeGoldCost>
{
    public override string TableId()
    {
        return "TimeGoldCost";
    }

    protected override string XKey()
    {
        return "Seconds";
    }

    protected override string YKey()
    {
        return "Gold";
    }

    /// <summary>
    /// Gold for the given seconds, rounded up so any time left costs at least 1 gold while the
    /// curve is above zero; no time left costs nothing.
    /// </summary>
    public int GetTimeCostInGold(long seconds)
    {
        if (seconds <= 0)
        {
            return 0;
        }

        // The small margin keeps a value that is whole but for rounding from going up by one.
        return Math.Max(0, (int)Math.Ceiling(Evaluate(seconds) - 1e-6));
    }
}
