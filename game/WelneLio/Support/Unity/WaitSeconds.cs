/*
 * Yield instruction that waits a number of seconds of scaled game time. It ends early when the
 * token is cancelled or a given object is destroyed.
 */
using System.Threading;
using UnityEngine;

namespace WelneLio.Support.Unity
{
    public class WaitSeconds : CustomYieldInstruction
    {
        float _waitTime;
        CancellationToken _ct;
        Object _checkObject;

        /// <summary>
        /// Time.time follows Time.timeScale, so at timeScale 0 only cancellation or destruction
        /// ends the wait.
        /// </summary>
        public override bool keepWaiting => Time.time < _waitTime && !_ct.IsCancellationRequested && (ReferenceEquals(_checkObject, null) || _checkObject != null);

        public WaitSeconds(float time, CancellationToken ct)
            : this(time, null, ct)
        {
        }

        public WaitSeconds(float time, Object checkObject = null)
               : this(time, checkObject, CancellationToken.None)
        {
        }

        public WaitSeconds(float time, Object checkObject, CancellationToken ct)
        {
            // At Time.time 10 with time 2.5, the wait lasts until Time.time reaches 12.5.
            _waitTime = Time.time + time;
            _checkObject = checkObject;
            _ct = ct;
        }
    }
}
