/*
 * Describes the support entry of an option menu, carrying a list of FAQ documents as its one
 * serialised field. The static constructor registers that field and a factory with TypeRepository,
 * so the serialiser can create an empty instance and then fill it by index through the
 * IRecordAccessor methods.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class OptionMenuSupport: OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.Support;

        public DocumentItem[] FaqItems { get; set; }

        public OptionMenuSupport(DocumentItem[] faqItems = null)
        {
            FaqItems = faqItems;
        }

        static OptionMenuSupport()
        {
            // Field index 0 here must match case 0 in Get and Set; the false flag marks it as a
            // field the Number accessors do not handle.
            TypeRepository.Register(
                typeof(OptionMenuSupport),
                new MergedChildTypeInfo(
                    typeof(OptionMenuSupport),
                    new[]
                    {
                        new RecordFieldInfo(typeof(DocumentItem[]), "faq_items",0,false),
                    },
                    -1592551293,
                    () => new OptionMenuSupport(),
                    5,
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return FaqItems;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // No field is numeric, so every index yields a default Number.
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: FaqItems = (DocumentItem[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
        #endregion
    }
}
