/*
 * Content that carries an on/off state readable and settable via IsOn.
 */
namespace WelneLio.UI.Controls
{
    public interface IToggleContent
    {
        bool IsOn { get;set; }
    }
}
