/*
 * Layout direction, horizontal by default since it is the zero value.
 */
namespace WelneLio.UI.Controls
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical
    }
}
