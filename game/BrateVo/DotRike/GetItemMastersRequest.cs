/*
 * Exposes a single GetMastersOption at field index 0 to the GeneratedCommon reflection and
 * serialization layer. That layout is registered with TypeRepository when the class is first used.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetItemMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetItemMastersRequest() {
            // Executes once on first use. Keep "option" at index 0 in agreement with case 0 in Get
            // and Set. The lambda builds the empty instance the registry hands out.
            TypeRepository.Register(typeof(GetItemMastersRequest), new ComplexTypeInfo(typeof(GetItemMastersRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)}, 1853592918u, () => new GetItemMastersRequest(), null));
        }
        /** Option */
        public GetMastersOption Option {
            get;
            set;
        }
        /// <summary>
        /// The parameterless call the factory makes leaves Option null.
        /// </summary>
        public GetItemMastersRequest(GetMastersOption option = null) {
            Option = option;
        }
        /// <summary>
        /// Unknown indexes return null.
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
        /// There are no numeric fields, so every index gets a fresh default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A non-GetMastersOption value throws InvalidCastException, null clears Option, and any
        /// other index is ignored.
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
    } // GetItemMastersRequest
} // BrateVo.DotRike
