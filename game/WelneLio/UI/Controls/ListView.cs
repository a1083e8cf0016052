/*
 * A Selector subclass that adds no members of its own.
 */
namespace WelneLio.UI.Controls
{
    public class ListView : Selector
	{
    }
}
