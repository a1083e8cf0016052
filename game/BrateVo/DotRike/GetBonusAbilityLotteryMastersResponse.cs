/*
 * Carries an array of BonusAbilityLotteryMaster records as a response whose single field sits at
 * index 0 for the generic record layer. The static constructor registers that field with
 * TypeRepository along with a factory for an empty response. Get and Set read and replace the
 * array reference at that index. The Number accessors have no numeric field, so GetNumber always
 * gives default(Number) and SetNumber does nothing. This class has no repository hook, so the
 * masters are not handed a repository by it.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GetBonusAbilityLotteryMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// Stored as given, without a copy, so the caller and this response share the same array.
        /// </summary>
        public BrateVo.DotRike.BonusAbilityLotteryMaster[] Masters { get; set; }

        public GetBonusAbilityLotteryMastersResponse(BrateVo.DotRike.BonusAbilityLotteryMaster[] masters = null)
        {
            Masters = masters;
        }



        /// <summary>
        /// Registers the masters field at index 0. A factory-built instance starts with a null
        /// array.
        /// </summary>
        static GetBonusAbilityLotteryMastersResponse()
        {
            TypeRepository.Register(typeof(GetBonusAbilityLotteryMastersResponse),
                new ComplexTypeInfo(
                    typeof(GetBonusAbilityLotteryMastersResponse),
                    new[] {
                        new RecordFieldInfo(typeof(BrateVo.DotRike.BonusAbilityLotteryMaster[]), "masters", 0, false),
                    },
                    -25255157,
                    new Func<object>(() => new GetBonusAbilityLotteryMastersResponse()),
                    null
                )
            ); 
        }

        /// <summary>
        /// Returns the shared array at index 0 and null for any other index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Masters;
                default: return null;
            }
        }

        /// <summary>
        /// The array has no numeric form, so every index yields default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// The cast lets null through, which clears the array; any other type throws
        /// InvalidCastException. Other indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Masters = (BrateVo.DotRike.BonusAbilityLotteryMaster[])value; break;
            }
        }

        /// <summary>
        /// With no cases in the switch, Number writes have no effect.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
            }
        }




    } // end of class GetBonusAbilityLotteryMastersResponse
} // end of namespace BrateVo.DotRike
