namespace WelneLio.UI.Controls
{
    /// <summary>
    /// Marks objects that take part in data binding.
    /// </summary>
    public interface IBindingMarker
    {
    }
}
