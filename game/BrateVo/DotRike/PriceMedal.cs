/*
 * Represents a price paid in medals as one integer amount, with PriceType.Medal as its
 * discriminator. It has the same layout as the gold price: one numeric field, value, at index 0,
 * registered as a merged child type with its own factory and read or written by index through both
 * accessor pairs.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class PriceMedal: Price, IRecordAccessor, IRecordNumberAccessor
    {
        public override PriceType Discriminator => PriceType.Medal;

        public int Value { get; set; }

        /// <summary>
        /// A zero default lets the registered factory build an empty price that deserialisation
        /// then fills.
        /// </summary>
        public PriceMedal(int value = 0)
        {
            Value = value;
        }

        static PriceMedal()
        {
            TypeRepository.Register(
                typeof(PriceMedal),
                new MergedChildTypeInfo(
                    typeof(PriceMedal),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "value",0,true),
                    },
                    2121004261,
                    () => new PriceMedal(),
                    2,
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
                // Unboxing demands a boxed int; null or any other type throws.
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
