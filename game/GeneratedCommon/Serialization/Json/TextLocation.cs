/*
 * Immutable row and column pair, both defaulting to 0, that prints as "row, column".
 */
namespace GeneratedCommon.Serialization.Json
{
    public struct TextLocation
    {
        public TextLocation(int row = 0, int column = 0)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }
        public int Column { get; }

        public override string ToString() => string.Format("{0}, {1}", Row, Column);
    }
}
