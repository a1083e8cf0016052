/*
 * Holds a PlayerExpMaster array at field index 0 for the GeneratedCommon reflection layer,
 * registered with TypeRepository. It has no IDependent wiring, so no repository passes through it
 * to the elements.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetPlayerExpMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetPlayerExpMastersResponse() {
            // Runs once, the first time the class is touched. Index 0 for "masters" must match
            // case 0 in Get and Set. The lambda produces the blank instance used by the registry.
            TypeRepository.Register(typeof(GetPlayerExpMastersResponse), new ComplexTypeInfo(typeof(GetPlayerExpMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(PlayerExpMaster[]), "masters", 0, false)}, 3506867211u, () => new GetPlayerExpMastersResponse(), null));
        }
        /** Masters */
        public PlayerExpMaster[] Masters {
            get;
            set;
        }
        /// <summary>
        /// Masters defaults to null, as it is in the factory-built instance.
        /// </summary>
        public GetPlayerExpMastersResponse(PlayerExpMaster[] masters = null) {
            Masters = masters;
        }
        /// <summary>
        /// Every index except 0 results in null.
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
        /// Having no numeric fields, the record returns a default Number for any index.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value that is not a PlayerExpMaster[] throws InvalidCastException. Indexes other than
        /// 0 are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // masters
                Masters = (PlayerExpMaster[])value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetPlayerExpMastersResponse
} // BrateVo.DotRike
