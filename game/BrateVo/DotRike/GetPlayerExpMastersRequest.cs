/*
 * Wraps one GetMastersOption at field index 0 so the GeneratedCommon reflection and serialization
 * layer can read and write it by number. It registers that layout with TypeRepository and holds no
 * other logic.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetPlayerExpMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetPlayerExpMastersRequest() {
            // Executes once when the class is first used. Keep "option" at index 0 in step with
            // case 0 in Get and Set. The lambda yields an empty instance for the registry.
            TypeRepository.Register(typeof(GetPlayerExpMastersRequest), new ComplexTypeInfo(typeof(GetPlayerExpMastersRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)}, 14261843u, () => new GetPlayerExpMastersRequest(), null));
        }
        /** Option */
        public GetMastersOption Option {
            get;
            set;
        }
        /// <summary>
        /// Calling this without an argument, as the factory does, leaves Option null.
        /// </summary>
        public GetPlayerExpMastersRequest(GetMastersOption option = null) {
            Option = option;
        }
        /// <summary>
        /// Indexes other than 0 return null.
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
        /// No numeric fields exist, so every index yields a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value of another type throws InvalidCastException. Null clears Option, and other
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
    } // GetPlayerExpMastersRequest
} // BrateVo.DotRike
