/*
 * Converts values between a source type and a destination type in both directions.
 */
#nullable enable

namespace WelneLio.Storage
{
    public interface ISerializer<TSource, TDestination>
    {
        TDestination Serialize(TSource value);
        TSource Deserialize(TDestination value);
    }
}
