/*
 * Wraps one GetMastersOption under field index 0 so the GeneratedCommon reflection and
 * serialization layer can get and set it by number. Its only setup is registering that layout with
 * TypeRepository.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetItemGuideMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetItemGuideMastersRequest() {
            // Executes once, when the class is first touched. The "option" entry at index 0 must
            // match case 0 in Get and Set. The lambda supplies the empty instance for the
            // registry.
            TypeRepository.Register(typeof(GetItemGuideMastersRequest), new ComplexTypeInfo(typeof(GetItemGuideMastersRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)}, 2151292988u, () => new GetItemGuideMastersRequest(), null));
        }
        /** Option */
        public GetMastersOption Option {
            get;
            set;
        }
        /// <summary>
        /// With no argument Option stays null, which is also what the registered factory produces.
        /// </summary>
        public GetItemGuideMastersRequest(GetMastersOption option = null) {
            Option = option;
        }
        /// <summary>
        /// Indexes other than 0 yield null.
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
        /// No numeric fields exist, so each index gets a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value of another type throws InvalidCastException. Null is accepted and clears Option.
        /// Unknown indexes are ignored.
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
    } // GetItemGuideMastersRequest
} // BrateVo.DotRike
