/*
 * A content model carrying a settable integer position in its container.
 */
namespace WelneLio.ComponentModel
{
    public interface IIndexedContentModel
    {
        int Index { get; set; }
    }
}
