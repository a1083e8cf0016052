/*
 * Takes a repository of type T through a setter method; T is contravariant.
 */
#nullable enable

namespace GeneratedCommon
{
    public interface IDependent<in T>
    {
        void SetRepository(T repository);
    }
}
