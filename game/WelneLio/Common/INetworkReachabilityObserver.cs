/*
 * Publishes network reachability changes as an observable; disposing ends the observation.
 */
using System;

namespace WelneLio.Common
{
    public interface INetworkReachabilityObserver : IDisposable
    {
        IObservable<NetworkReachability> NetworkReachabilityChanged { get; }
    }
}
