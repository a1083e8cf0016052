/*
 * Yield instruction that waits a number of frames. It ends early when the token is cancelled or
 * when a given object is destroyed.
 */
using System.Threading;
using UnityEngine;

namespace WelneLio.Support.Unity
{
    public class WaitFrame : CustomYieldInstruction
    {
        float _waitFrame;
        CancellationToken _ct;
        Object _checkObject;

        /// <summary>
        /// ReferenceEquals catches the case where no object was given, and Unity's != then reports
        /// false once a given object is destroyed.
        /// </summary>
        public override bool keepWaiting => Time.frameCount < _waitFrame && !_ct.IsCancellationRequested && (ReferenceEquals(_checkObject, null) || _checkObject != null);

        public WaitFrame(int frame, CancellationToken ct)
            : this(frame, null, ct)
        {
        }

        public WaitFrame(int frame, Object checkObject = null)
            : this(frame, checkObject, CancellationToken.None)
        {
        }

        public WaitFrame(int frame, Object checkObject, CancellationToken ct)
        {
            // At frameCount 100 with frame 3, the wait lasts while frameCount is below 103; a
            // frame of 0 or less ends at once.
            _waitFrame = Time.frameCount + frame;
            _checkObject = checkObject;
            _ct = ct;
        }
    }
}
