/*
 * Wraps a single GetMastersOption in a request record that the generic record layer can read and
 * write by index. The static constructor registers that one field with TypeRepository, and Get and
 * Set use its index, 0. The field is not numeric, so GetNumber always returns default(Number) and
 * SetNumber changes nothing.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GetAliasMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// Null when built with the defaults; nothing here checks it or fills it in.
        /// </summary>
        public BrateVo.DotRike.GetMastersOption Option { get; set; }

        public GetAliasMastersRequest(BrateVo.DotRike.GetMastersOption option = null)
        {
            Option = option;
        }



        /// <summary>
        /// Registers the option field at index 0 with a factory that builds a request whose Option
        /// is null.
        /// </summary>
        static GetAliasMastersRequest()
        {
            TypeRepository.Register(typeof(GetAliasMastersRequest),
                new ComplexTypeInfo(
                    typeof(GetAliasMastersRequest),
                    new[] {
                        new RecordFieldInfo(typeof(BrateVo.DotRike.GetMastersOption), "option", 0, false),
                    },
                    -769553709,
                    new Func<object>(() => new GetAliasMastersRequest()),
                    null
                )
            ); 
        }

        /// <summary>
        /// Returns the option at index 0 and null for every other index, so a null result can mean
        /// either an unset option or a bad index.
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
        /// No field has a numeric form, so every index, 0 included, gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// The cast accepts null and throws InvalidCastException for any other type. Indices other
        /// than 0 are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Option = (BrateVo.DotRike.GetMastersOption)value; break;
            }
        }

        /// <summary>
        /// The switch has no cases, so every call leaves the record unchanged.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
            }
        }




    } // end of class GetAliasMastersRequest
} // end of namespace BrateVo.DotRike
