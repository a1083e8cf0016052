namespace WelneLio.Timeline
{
    public abstract partial class AnimationTimeline
    {
        /// <summary>
        /// Shapes Progress; null keeps it linear.
        /// </summary>
        public EasingFunction EasingFunction { get; set; }

        partial void Ease(ref float progress)
        {
            if (EasingFunction != null) progress = EasingFunction.Ease(progress);
        }
    }
}
