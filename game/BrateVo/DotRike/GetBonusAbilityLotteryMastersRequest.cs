/*
 * Holds the GetMastersOption sent when asking for bonus ability lottery masters, and exposes it by
 * index to the generic record layer. The static constructor registers the single field with
 * TypeRepository at index 0. Get and Set handle only that index. The Number accessors have no
 * numeric field: GetNumber always returns default(Number) and SetNumber leaves the record
 * unchanged.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GetBonusAbilityLotteryMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// Defaults to null through the constructor; no code here replaces a null option with a
        /// default one.
        /// </summary>
        public BrateVo.DotRike.GetMastersOption Option { get; set; }

        public GetBonusAbilityLotteryMastersRequest(BrateVo.DotRike.GetMastersOption option = null)
        {
            Option = option;
        }



        /// <summary>
        /// Registers the option field at index 0 and a factory whose instances start with Option
        /// set to null.
        /// </summary>
        static GetBonusAbilityLotteryMastersRequest()
        {
            TypeRepository.Register(typeof(GetBonusAbilityLotteryMastersRequest),
                new ComplexTypeInfo(
                    typeof(GetBonusAbilityLotteryMastersRequest),
                    new[] {
                        new RecordFieldInfo(typeof(BrateVo.DotRike.GetMastersOption), "option", 0, false),
                    },
                    1394542335,
                    new Func<object>(() => new GetBonusAbilityLotteryMastersRequest()),
                    null
                )
            ); 
        }

        /// <summary>
        /// Any index other than 0 yields null, the same result as an unset option at index 0.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Option;
                default: return null;
            }
        }

        /// <summary>
        /// With no numeric field, the switch holds only the default branch.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// A null value clears Option, and a value of another type throws InvalidCastException.
        /// Other indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Option = (BrateVo.DotRike.GetMastersOption)value; break;
            }
        }

        /// <summary>
        /// The empty switch makes every call a no-op whatever index and value it receives.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
            }
        }




    } // end of class GetBonusAbilityLotteryMastersRequest
} // end of namespace BrateVo.DotRike
