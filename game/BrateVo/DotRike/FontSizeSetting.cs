/*
 * Holds four font sizes as a serializable record and returns one of them for a given font size
 * type. The static constructor registers the type's schema with TypeRepository, binding each field
 * name to an index from 0 to 3. The object and Number accessors read and write the properties by
 * those same indexes, so the registration and all four index switches must stay in step.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class FontSizeSetting : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Normal and any unlisted type both return NormalSize.
        /// </summary>
        public int GetFontSize(FontSizeType type)
        {
            switch (type)
            {
                case FontSizeType.Small: return SmallSize;
                case FontSizeType.Large: return LargeSize;
                case FontSizeType.ExtraLarge: return ExtraLargeSize;
                case FontSizeType.Normal:
                default:
                    return NormalSize;
            }
        }

        public int SmallSize { get; set; }
        public int NormalSize { get; set; }
        public int LargeSize { get; set; }
        public int ExtraLargeSize { get; set; }

        /// <summary>
        /// Every size defaults to 0; the factory passed to the registration uses this form with no
        /// arguments.
        /// </summary>
        public FontSizeSetting(int smallSize = 0, int normalSize = 0, int largeSize = 0, int extraLargeSize = 0)
        {
            SmallSize = smallSize;
            NormalSize = normalSize;
            LargeSize = largeSize;
            ExtraLargeSize = extraLargeSize;
        }

        static FontSizeSetting()
        {
            // Runs once, before the type is first used. The index given to each field here is the
            // index that Get, Set, GetNumber and SetNumber switch on.
            TypeRepository.Register(typeof(FontSizeSetting), new ComplexTypeInfo(typeof(FontSizeSetting), new[]
            {
                new RecordFieldInfo(typeof(int), "small_size", 0, true),
                new RecordFieldInfo(typeof(int), "normal_size", 1, true),
                new RecordFieldInfo(typeof(int), "large_size", 2, true),
                new RecordFieldInfo(typeof(int), "extra_large_size", 3, true),
            }, -520835964, () => new FontSizeSetting(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return SmallSize;
                case 1: return NormalSize;
                case 2: return LargeSize;
                case 3: return ExtraLargeSize;
                // An out-of-range index reads as null instead of throwing.
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)SmallSize;
                case 1: return (Number)NormalSize;
                case 2: return (Number)LargeSize;
                case 3: return (Number)ExtraLargeSize;
                // An out-of-range index reads as default(Number).
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The value must be a boxed int, because the unboxing cast throws for any other
                // type; an unknown index leaves every property unchanged.
                case 0: SmallSize = (int)value; break;
                case 1: NormalSize = (int)value; break;
                case 2: LargeSize = (int)value; break;
                case 3: ExtraLargeSize = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: SmallSize = (int)value; break;
                case 1: NormalSize = (int)value; break;
                case 2: LargeSize = (int)value; break;
                case 3: ExtraLargeSize = (int)value; break;
            }
        }
    }
}
