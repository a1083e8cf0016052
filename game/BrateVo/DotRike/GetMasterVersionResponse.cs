/*
 * Holds a single MasterVersion record under field index 0, registered as "master_version" with
 * TypeRepository, so the GeneratedCommon reflection layer can get and set it by number. Beyond
 * that layout it has no behaviour.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetMasterVersionResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetMasterVersionResponse() {
            // Executes once, at first use of the class. Index 0 must stay aligned with case 0 in
            // Get and Set. The lambda supplies the empty instance for the registry.
            TypeRepository.Register(typeof(GetMasterVersionResponse), new ComplexTypeInfo(typeof(GetMasterVersionResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(MasterVersion), "master_version", 0, false)}, 4107838099u, () => new GetMasterVersionResponse(), null));
        }
        /** MasterVersion */
        public MasterVersion MasterVersion {
            get;
            set;
        }
        /// <summary>
        /// With no argument MasterVersion stays null, matching the factory's result.
        /// </summary>
        public GetMasterVersionResponse(MasterVersion masterVersion = null) {
            MasterVersion = masterVersion;
        }
        /// <summary>
        /// Only index 0 returns a value; every other index returns null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            object ret = null;
            switch (index) {
            case 0: // master_version
                ret = MasterVersion;
                break;
            }
            return ret;
        }
        /// <summary>
        /// There are no numeric fields, so each index gets a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value that is not a MasterVersion throws InvalidCastException. Null clears the field,
        /// and unknown indexes are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // master_version
                MasterVersion = (MasterVersion)value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetMasterVersionResponse
} // BrateVo.DotRike
