/*
 * Windowed item list with a position and maximum count, stepping front or back and reporting
 * either end.
 */
using System.Collections;

namespace WelneLio.UI.Controls
{
    public interface IRangeDataSource
    {
        IList Items { get; }
        int Position { get; }
        int MaxCount { get; }

        void MoveFront();
        bool IsFrontEnd { get; }
        void MoveBack();
        bool IsBackEnd { get; }

        void ResetFront();

        void ResetBack();
    }
}
