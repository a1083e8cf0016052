namespace WelneLio.Times
{
    /// <summary>
    /// Clock whose time runs SpeedRatio times as fast as its source.
    /// </summary>
    public interface ISpeedVariableTimekeeper : ITimekeeper
    {
        double SpeedRatio { get; set; }
    }
}
