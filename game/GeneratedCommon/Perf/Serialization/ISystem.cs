
/*
 * Contracts for creating instances from an integer discriminator, untyped or covariantly typed,
 * and for objects that report their discriminator and serialize themselves through a Formatter or
 * Parser. IChangeNotifyer receives change notices keyed by Indexes.
 */
#nullable enable

#pragma warning disable CS1591

namespace GeneratedCommon.Perf.Serialization
{
    public interface IActivator
    {
        object CreateInstance(int discriminator);
    }

    public interface SActivator<out T>
    {
        T CreateInstance(int discriminator);
    }

    public interface ISerializable
    {
        int Discriminator { get; }
        void Serialize(ref Formatter f, Indexes i = default);
        void Deserialize(ref Parser p, Indexes i = default);
    }

    interface IChangeNotifyer
    {
        void Change(Indexes i);
    }
}
