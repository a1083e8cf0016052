/*
 * Carries a single DateTimeOffset value in a response that is registered with TypeRepository and
 * readable and writable at index 0. Both accessor pairs cover that index. The Number pair depends
 * on conversions between DateTimeOffset and Number in each direction, and the object pair boxes
 * and unboxes the struct. A response built with the defaults holds default(DateTimeOffset), the
 * minimum value.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GetDateTimeNowResponse : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// As a struct it cannot be null; an unset value reads back as default(DateTimeOffset).
        /// </summary>
        public System.DateTimeOffset Now { get; set; }

        /// <summary>
        /// The default parameter leaves Now at default(DateTimeOffset) when no time is passed.
        /// </summary>
        public GetDateTimeNowResponse(System.DateTimeOffset now = default)
        {
            Now = now;
        }



        /// <summary>
        /// Registers the now field at index 0. The factory builds an instance holding
        /// default(DateTimeOffset).
        /// </summary>
        static GetDateTimeNowResponse()
        {
            TypeRepository.Register(typeof(GetDateTimeNowResponse),
                new ComplexTypeInfo(
                    typeof(GetDateTimeNowResponse),
                    new[] {
                        new RecordFieldInfo(typeof(System.DateTimeOffset), "now", 0, true),
                    },
                    -298782024,
                    new Func<object>(() => new GetDateTimeNowResponse()),
                    null
                )
            ); 
        }

        /// <summary>
        /// Boxes Now at index 0; any other index returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Now;
                default: return null;
            }
        }

        /// <summary>
        /// Index 0 is converted to Number through the conversion that this return requires; other
        /// indices give default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                case 0: return Now;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unboxing throws NullReferenceException on null and InvalidCastException on any
        /// non-DateTimeOffset value. Other indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Now = (System.DateTimeOffset)value; break;
            }
        }

        /// <summary>
        /// Goes through the explicit Number-to-DateTimeOffset conversion, so a Number read by
        /// GetNumber can be written back here at index 0.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
                case 0: Now = (System.DateTimeOffset)value; break;
            }
        }




    } // end of class GetDateTimeNowResponse
} // end of namespace BrateVo.DotRike
