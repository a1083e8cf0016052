/*
 * Exposes a wrapped value, untyped and, in the generic form, typed as T.
 */
namespace GeneratedCommon
{
    public interface ITypeAlias
    {
        object Value { get; }
    }

    public interface ITypeAlias<T> : ITypeAlias
    {
        new T Value { get; }
    }
}
