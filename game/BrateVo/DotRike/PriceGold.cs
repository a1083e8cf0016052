/*
 * Represents a price paid in gold as one integer amount, reporting PriceType.Gold as its
 * discriminator. The static constructor registers it as a merged child type with a single numeric
 * field at index 0, which both accessor pairs read and write; every other index is ignored on set
 * and gives null or a default Number on get.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class PriceGold: Price, IRecordAccessor, IRecordNumberAccessor
    {
        public override PriceType Discriminator => PriceType.Gold;

        public int Value { get; set; }

        /// <summary>
        /// The registered factory calls this with no argument, so Value starts at 0 until the
        /// serialiser sets it.
        /// </summary>
        public PriceGold(int value = 0)
        {
            Value = value;
        }

        static PriceGold()
        {
            TypeRepository.Register(
                typeof(PriceGold),
                new MergedChildTypeInfo(
                    typeof(PriceGold),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "value",0,true),
                    },
                    -1368882844,
                    () => new PriceGold(),
                    1,
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Value;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Value;
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Throws if value is not a boxed int, including when it is null.
                case 0: Value = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Value = value; break;
            }
        }
        #endregion
    }
}
