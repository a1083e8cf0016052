/*
 * Network reachability states: none, mobile data, or Wi-Fi.
 */
namespace WelneLio.Common
{
    public enum NetworkReachability
    {
        NotReachable,
        Mobile,
        Wifi
    }
}
