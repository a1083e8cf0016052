/*
 * Yield instruction that waits a number of seconds of real time, so timeScale has no effect on it.
 * It ends early when the token is cancelled or a given object is destroyed.
 */
using System.Threading;
using UnityEngine;

namespace WelneLio.Support.Unity
{
    public class WaitSecondsRealtime : CustomYieldInstruction
    {
        float _waitTime;
        CancellationToken _ct;
        Object _checkObject;

        /// <summary>
        /// realtimeSinceStartup keeps advancing while the game is paused, unlike Time.time.
        /// </summary>
        public override bool keepWaiting => Time.realtimeSinceStartup < _waitTime && !_ct.IsCancellationRequested && (ReferenceEquals(_checkObject, null) || _checkObject != null);

        public WaitSecondsRealtime(float time, CancellationToken ct)
            : this(time, null, ct)
        {
        }

        public WaitSecondsRealtime(float time, Object checkObject = null)
            : this(time, checkObject, CancellationToken.None)
        {
        }

        public WaitSecondsRealtime(float time, Object checkObject, CancellationToken ct)
        {
            // At realtimeSinceStartup 30 with time 1, the wait ends once 31 seconds have passed
            // since startup.
            _waitTime = Time.realtimeSinceStartup + time;
            _checkObject = checkObject;
            _ct = ct;
        }
    }
}
