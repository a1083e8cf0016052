/*
 * Holds an ItemMaster array at field index 0 for the GeneratedCommon reflection layer and
 * registers that layout with TypeRepository. Unlike the help and item guide responses, it takes no
 * MasterRepository.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetItemMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetItemMastersResponse() {
            // Runs once on first use. Index 0 for "masters" must match case 0 in Get and Set. The
            // lambda yields an empty instance for the registry.
            TypeRepository.Register(typeof(GetItemMastersResponse), new ComplexTypeInfo(typeof(GetItemMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(ItemMaster[]), "masters", 0, false)}, 3362626663u, () => new GetItemMastersResponse(), null));
        }
        /** Masters */
        public ItemMaster[] Masters {
            get;
            set;
        }
        /// <summary>
        /// Masters defaults to null, which is what the registered factory produces.
        /// </summary>
        public GetItemMastersResponse(ItemMaster[] masters = null) {
            Masters = masters;
        }
        /// <summary>
        /// Every index except 0 gives null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            object ret = null;
            switch (index) {
            case 0: // masters
                ret = Masters;
                break;
            }
            return ret;
        }
        /// <summary>
        /// With no numeric fields, each index returns a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value that is not an ItemMaster[] throws InvalidCastException. Indexes other than 0
        /// are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // masters
                Masters = (ItemMaster[])value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetItemMastersResponse
} // BrateVo.DotRike
