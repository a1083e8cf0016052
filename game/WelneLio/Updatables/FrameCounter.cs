/*
 * Counts down one frame per Update and marks itself disposed on the Update that finds the count at
 * zero. FrameCounter(2) completes on its third Update, and a negative start never completes.
 */
namespace WelneLio.Updatables
{
    public class FrameCounter : IUpdatable
    {
        int _frame;

        public FrameCounter(int frame)
        {
            _frame = frame;
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }

        void OnCompleted()
        {
            IsDisposed = true;
        }

        public void Update()
        {
            if (_frame < 0)
                return;

            if (_frame == 0)
                OnCompleted();

            _frame--;
        }
    }


}
