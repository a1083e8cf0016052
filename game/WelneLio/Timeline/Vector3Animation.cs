using UnityEngine;

namespace WelneLio.Timeline
{
    /// <summary>
    /// Value runs from From to To as Progress goes from 0 to 1.
    /// </summary>
    public class Vector3Animation : AnimationTimeline
    {
        public Vector3 From { get; set; }

        public Vector3 To { get; set; }

        public Vector3 Value => Vector3.LerpUnclamped(From, To, Progress);
    }
}
