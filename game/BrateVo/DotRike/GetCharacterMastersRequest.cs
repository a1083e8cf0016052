/*
 * Holds the GetMastersOption for a character masters request, readable and writable by index
 * through the generic record layer. The static constructor registers the option at index 0 with
 * TypeRepository, and Get and Set handle only that index. Because the option is not numeric,
 * GetNumber always returns default(Number) and SetNumber makes no change.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GetCharacterMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// Null when omitted from the constructor; nothing in this class checks it or fills it in.
        /// </summary>
        public BrateVo.DotRike.GetMastersOption Option { get; set; }

        public GetCharacterMastersRequest(BrateVo.DotRike.GetMastersOption option = null)
        {
            Option = option;
        }



        /// <summary>
        /// Registers one non-numeric field at index 0 with a factory that builds a request whose
        /// Option is null.
        /// </summary>
        static GetCharacterMastersRequest()
        {
            TypeRepository.Register(typeof(GetCharacterMastersRequest),
                new ComplexTypeInfo(
                    typeof(GetCharacterMastersRequest),
                    new[] {
                        new RecordFieldInfo(typeof(BrateVo.DotRike.GetMastersOption), "option", 0, false),
                    },
                    1234255110,
                    new Func<object>(() => new GetCharacterMastersRequest()),
                    null
                )
            ); 
        }

        /// <summary>
        /// Returns the option at index 0 and null for all other indices.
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
        /// Every index falls to default(Number), because the single field is not numeric.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// Null is accepted and clears Option; a value of any other type throws
        /// InvalidCastException. Other indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Option = (BrateVo.DotRike.GetMastersOption)value; break;
            }
        }

        /// <summary>
        /// The switch has no cases, so the call never changes the record.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
            }
        }




    } // end of class GetCharacterMastersRequest
} // end of namespace BrateVo.DotRike
