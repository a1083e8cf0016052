/*
 * Forms the abstract base of the required-item family, whose concrete kinds are RequiredItemTicket
 * and RequiredItemFree. The static constructor registers it as a merged base type with no fields
 * of its own and lists both subtypes, and New builds the subtype for a given discriminator.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public abstract class RequiredItem: IRecordAccessor, IRecordNumberAccessor
    {
        public virtual RequiredItemType Discriminator => RequiredItemType.Ticket;

        public static RequiredItem New(RequiredItemType disc)
        {
            switch (disc)
            {
                case RequiredItemType.Ticket: return new RequiredItemTicket();
                case RequiredItemType.Free: return new RequiredItemFree();
            }
            // Any discriminator outside the two cases also gets a ticket, so an unknown value
            // never yields null.
            return new RequiredItemTicket();
        }

        static RequiredItem()
        {
            TypeRepository.Register(
                typeof(RequiredItem),
                new MergedBaseTypeInfo(
                    typeof(RequiredItem),
                    new RecordFieldInfo[0],
                    1027098664,
                    new[]
                    {
                        typeof(RequiredItemTicket),
                        typeof(RequiredItemFree),
                    },
                    null));
        }
        #region IRecordAccessor

        /// <summary>
        /// The base has no fields, so every index reads as null, GetNumber gives a default Number,
        /// and both setters drop what they are given.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return new Number();
        }

        void IRecordAccessor.Set(int index, object value)
        {
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
        #endregion
    }
}
