/*
 * Exposes a single GetMastersOption under field index 0 to the GeneratedCommon reflection and
 * serialization layer. That one-field layout is registered with TypeRepository on first use.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetProductMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetProductMastersRequest() {
            // Executes once at first use of the class. The "option" entry at index 0 must agree
            // with case 0 in Get and Set. The lambda supplies an empty instance to the registry.
            TypeRepository.Register(typeof(GetProductMastersRequest), new ComplexTypeInfo(typeof(GetProductMastersRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)}, 2258270042u, () => new GetProductMastersRequest(), null));
        }
        /** Option */
        public GetMastersOption Option {
            get;
            set;
        }
        /// <summary>
        /// The parameterless form the factory uses leaves Option null.
        /// </summary>
        public GetProductMastersRequest(GetMastersOption option = null) {
            Option = option;
        }
        /// <summary>
        /// Any index besides 0 returns null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            object ret = null;
            switch (index) {
            case 0: // option
                ret = Option;
                break;
            }
            return ret;
        }
        /// <summary>
        /// No numeric fields are declared, so each index gets a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value of the wrong type throws InvalidCastException. Null clears Option, and unknown
        /// indexes change nothing.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // option
                Option = (GetMastersOption)value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetProductMastersRequest
} // BrateVo.DotRike
