/*
 * Models a price as one of two registered variants, gold or medal, chosen by Discriminator. The
 * static constructor registers the base with no record fields and both subtypes. New builds a
 * zero-valued variant, and Value casts to whichever variant Discriminator names.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public abstract class Price : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Any Discriminator other than Medal is read as a PriceGold, so each subtype must report
        /// the kind that matches its class.
        /// </summary>
        public int Value => Discriminator == PriceType.Medal ? ((PriceMedal)this).Value : ((PriceGold)this).Value;

        public virtual PriceType Discriminator => PriceType.Gold;

        protected Price()
        {
        }

        public static Price New(PriceType disc)
        {
            if (disc == PriceType.Medal)
            {
                return new PriceMedal(0);
            }
            return new PriceGold(0);
        }

        static Price()
        {
            var subTypes = new Type[] { typeof(PriceGold), typeof(PriceMedal) };
            TypeRepository.Register(typeof(Price), new MergedBaseTypeInfo(typeof(Price), new RecordFieldInfo[0], -1946897475, subTypes, null));
        }

        object IRecordAccessor.Get(int index)
        {
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
}
