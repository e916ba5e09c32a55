/// <summary>
/// Active only when server time falls on a Sunday; the inherited Remove does nothing.
/// </summary>
public class TabAttractor_SundayDoubleUnits : TabAttractor_Base {
    public TabAttractor_SundayDoubleUnits() {
        Init("SundayDoubleUnits");
    }

    public override bool Register() {
        return ServerAPI_Time.Now.DayOfWeek == System.DayOfWeek.Sunday;
    }
}
