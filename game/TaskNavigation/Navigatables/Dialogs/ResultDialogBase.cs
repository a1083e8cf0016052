/*
 * Dialog base that holds a typed result. Close and CloseImmediately store the result before
 * closing, so Closing handlers see it, and OnReleasing resets it to default.
 */
namespace TaskNavigation.Navigatables.Dialogs
{
    public abstract class ResultDialogBase<TResult> : DialogBase, IDialogResult<TResult>
    {
        public TResult Result { get; protected set; }

        protected void Close(TResult result)
        {
            Result = result;
            Close();
        }

        protected void CloseImmediately(TResult result)
        {
            Result = result;
            CloseImmediately();
        }

        internal override void OnReleasing()
        {
            base.OnReleasing();

            Result = default;
        }
    }
}
