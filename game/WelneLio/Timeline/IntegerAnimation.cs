namespace WelneLio.Timeline
{
    /// <summary>
    /// Value runs from From to To as Progress goes from 0 to 1.
    /// </summary>
    public class IntegerAnimation : AnimationTimeline
    {
        public int From { get; set; }

        public int To { get; set; }

        public int Value => (int)(From + (To - From) * Progress);
    }
}
