/*
 * Holds an array of HelpMaster records and lets the GeneratedCommon reflection layer read and
 * write it by field index, after the static constructor registers that one-field layout with
 * TypeRepository. It also takes a MasterRepository through IDependent and passes it on to whatever
 * array it holds at that moment.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetHelpMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository> {
        static GetHelpMastersResponse() {
            // Runs once, the first time the class is used. The "masters" entry at index 0 must
            // stay in step with the case 0 branches in Get and Set. The lambda builds the empty
            // instance the registry uses.
            TypeRepository.Register(typeof(GetHelpMastersResponse), new ComplexTypeInfo(typeof(GetHelpMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(HelpMaster[]), "masters", 0, false)}, 411109655u, () => new GetHelpMastersResponse(), null));
        }
        /// <summary>
        /// Holds the repository from SetRepository, not the HelpMaster array, and stays null until
        /// that call.
        /// </summary>
        protected MasterRepository _masters;
        /** Masters */
        public HelpMaster[] Masters {
            get;
            set;
        }
        public GetHelpMastersResponse(HelpMaster[] masters = null) {
            Masters = masters;
        }
        /// <summary>
        /// Any index other than 0 falls through and returns null.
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
        /// The record has no numeric fields, so every index returns a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// Assigning a new array here does not pass on the stored repository, so SetRepository has
        /// to be called again. A value that is not a HelpMaster[] throws InvalidCastException.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // masters
                Masters = (HelpMaster[])value;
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
            // When Masters is null only the field is set, and an array assigned later does not
            // receive the repository.
            if (Masters != null) {
                GeneratedCommon.Dependency.DependentExtensions.SetRepository<HelpMaster, MasterRepository>(Masters, repository);
            }
        }
    } // GetHelpMastersResponse
} // BrateVo.DotRike
