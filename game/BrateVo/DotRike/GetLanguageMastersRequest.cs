/*
 * Wraps one GetMastersOption at field index 0 so the GeneratedCommon reflection and serialization
 * layer can read and write it by number. The layout is registered with TypeRepository and the
 * class holds no other logic.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetLanguageMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetLanguageMastersRequest() {
            // Executes once, when the class is first used. The "option" entry at index 0 must
            // track case 0 in Get and Set. The lambda supplies a blank instance to the registry.
            TypeRepository.Register(typeof(GetLanguageMastersRequest), new ComplexTypeInfo(typeof(GetLanguageMastersRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)}, 562328183u, () => new GetLanguageMastersRequest(), null));
        }
        /** Option */
        public GetMastersOption Option {
            get;
            set;
        }
        /// <summary>
        /// Option remains null unless an argument is passed, as in the registered factory.
        /// </summary>
        public GetLanguageMastersRequest(GetMastersOption option = null) {
            Option = option;
        }
        /// <summary>
        /// Indexes other than 0 produce null.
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
        /// No numeric fields are declared, so any index returns a default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value of the wrong type throws InvalidCastException. Null clears Option, and other
        /// indexes are ignored.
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
    } // GetLanguageMastersRequest
} // BrateVo.DotRike
