/*
 * An immutable pair of a dialog and the data context it was shown with, passed with dialog events.
 */
namespace TaskNavigation.Navigatables.Dialogs
{
    public readonly struct DialogEventArgs
    {
        public DialogBase Dialog { get; }
        public object DataContext { get; }

        public DialogEventArgs(DialogBase dialog, object dataContext)
        {
            Dialog = dialog;
            DataContext = dataContext;
        }
    }
}
