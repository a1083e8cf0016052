/*
 * Carries a LanguageMaster array at field index 0 for the GeneratedCommon reflection layer, with
 * the layout registered in TypeRepository. It has no repository wiring, so its elements receive no
 * MasterRepository from this class.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetLanguageMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetLanguageMastersResponse() {
            // Runs once on first use. The "masters" index 0 must match case 0 in Get and Set. The
            // lambda creates the empty instance the registry uses.
            TypeRepository.Register(typeof(GetLanguageMastersResponse), new ComplexTypeInfo(typeof(GetLanguageMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(LanguageMaster[]), "masters", 0, false)}, 1427112627u, () => new GetLanguageMastersResponse(), null));
        }
        /** Masters */
        public LanguageMaster[] Masters {
            get;
            set;
        }
        /// <summary>
        /// The factory's parameterless call leaves Masters null.
        /// </summary>
        public GetLanguageMastersResponse(LanguageMaster[] masters = null) {
            Masters = masters;
        }
        /// <summary>
        /// Unmatched indexes return null.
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
        /// No numeric fields exist, so every index yields a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value that is not a LanguageMaster[] throws InvalidCastException. Other indexes do
        /// nothing.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // masters
                Masters = (LanguageMaster[])value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetLanguageMastersResponse
} // BrateVo.DotRike
