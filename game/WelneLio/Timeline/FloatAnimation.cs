namespace WelneLio.Timeline
{
    /// <summary>
    /// Value runs from From to To as Progress goes from 0 to 1.
    /// </summary>
    public class FloatAnimation : AnimationTimeline
    {
        public float From { get; set; }

        public float To { get; set; }

        public float Value => (float)(From + (To - From) * Progress);
    }
}
