/*
 * Exposes the runtime Type that an object expects as data context.
 */
namespace WelneLio
{
    public interface IDataContextType
    {
        System.Type DataContextType { get; }
    }
}
