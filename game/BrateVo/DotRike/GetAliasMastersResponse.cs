/*
 * Carries an array of AliasMaster records as a response that the generic record layer can read and
 * write at index 0. The static constructor registers that field with TypeRepository together with
 * a factory that builds a response with a null array. The Number accessors have no numeric field,
 * so GetNumber always returns default(Number) and SetNumber does nothing.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GetAliasMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// The array is held by reference; the constructor and Set store what they are given
        /// without copying it.
        /// </summary>
        public BrateVo.DotRike.AliasMaster[] Masters { get; set; }

        public GetAliasMastersResponse(BrateVo.DotRike.AliasMaster[] masters = null)
        {
            Masters = masters;
        }



        /// <summary>
        /// Registers the masters array at index 0. The instance the factory returns has Masters set
        /// to null.
        /// </summary>
        static GetAliasMastersResponse()
        {
            TypeRepository.Register(typeof(GetAliasMastersResponse),
                new ComplexTypeInfo(
                    typeof(GetAliasMastersResponse),
                    new[] {
                        new RecordFieldInfo(typeof(BrateVo.DotRike.AliasMaster[]), "masters", 0, false),
                    },
                    1455280523,
                    new Func<object>(() => new GetAliasMastersResponse()),
                    null
                )
            ); 
        }

        /// <summary>
        /// Index 0 returns the stored array reference; every other index returns null.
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
        /// The array has no numeric form, so every index gives default(Number).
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
                case 0: Masters = (BrateVo.DotRike.AliasMaster[])value; break;
            }
        }

        /// <summary>
        /// The switch is empty, so a Number write never alters the record.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
            }
        }




    } // end of class GetAliasMastersResponse
} // end of namespace BrateVo.DotRike
