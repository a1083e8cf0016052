namespace WelneLio.Timeline
{
    /// <summary>
    /// Value runs from From to To as Progress goes from 0 to 1.
    /// </summary>
    public class DoubleAnimation : AnimationTimeline
    {
        public double From { get; set; }

        public double To { get; set; }

        public double Value => (double)(From + (To - From) * Progress);
    }
}
