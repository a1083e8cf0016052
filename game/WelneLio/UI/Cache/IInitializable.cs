/*
 * Contract for types that need an explicit, parameterless Initialize call.
 */
namespace WelneLio.UI.Cache
{
    public interface IInitializable
    {
        void Initialize();
    }
}
