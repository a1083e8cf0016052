/*
 * Carries an ItemGuideMaster array under field index 0 for the GeneratedCommon reflection layer,
 * registered with TypeRepository in the static constructor. Through IDependent it stores a
 * MasterRepository and hands it, together with the array present at that moment, to
 * DependentExtensions.SetRepository.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetItemGuideMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository> {
        static GetItemGuideMastersResponse() {
            // Runs once at first use of the class. Index 0 for "masters" must agree with case 0 in
            // Get and Set. The lambda creates the blank instance the registry relies on.
            TypeRepository.Register(typeof(GetItemGuideMastersResponse), new ComplexTypeInfo(typeof(GetItemGuideMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(ItemGuideMaster[]), "masters", 0, false)}, 4020588875u, () => new GetItemGuideMastersResponse(), null));
        }
        /// <summary>
        /// Stores the repository given to SetRepository, not the item guide array, and stays null
        /// until then.
        /// </summary>
        protected MasterRepository _masters;
        /** Masters */
        public ItemGuideMaster[] Masters {
            get;
            set;
        }
        public GetItemGuideMastersResponse(ItemGuideMaster[] masters = null) {
            Masters = masters;
        }
        /// <summary>
        /// Returns null for every index except 0.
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
        /// With no numeric fields, any index returns a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// Replacing Masters here leaves the new elements without the stored repository until
        /// SetRepository runs again. A value that is not an ItemGuideMaster[] throws
        /// InvalidCastException.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // masters
                Masters = (ItemGuideMaster[])value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
        private MasterRepository MasterRepository {
            get { return _masters; }
        }
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository) {
            _masters = repository;
            // A null array means only the field is updated; nothing is forwarded.
            if (Masters != null) {
                GeneratedCommon.Dependency.DependentExtensions.SetRepository<ItemGuideMaster, MasterRepository>(Masters, repository);
            }
        }
    } // GetItemGuideMastersResponse
} // BrateVo.DotRike
