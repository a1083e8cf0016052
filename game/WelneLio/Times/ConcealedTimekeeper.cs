/*
 * Wraps a timekeeper of type T and adds nothing to TimekeeperWrapper's behavior.
 */
namespace WelneLio.Times
{
    public class ConcealedTimekeeper<T> : TimekeeperWrapper<T> where T : ITimekeeper
    {
        public ConcealedTimekeeper(T timekeeper) : base(timekeeper)
        {
        }
    }
}
