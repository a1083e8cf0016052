/*
 * Carries a ProductMaster array at field index 0 for the GeneratedCommon reflection layer,
 * registering that layout with TypeRepository. No repository wiring is present, so the elements
 * receive none from this class.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetProductMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetProductMastersResponse() {
            // Runs once on first use. The "masters" index 0 must stay matched with case 0 in Get
            // and Set. The lambda builds the empty instance the registry hands out.
            TypeRepository.Register(typeof(GetProductMastersResponse), new ComplexTypeInfo(typeof(GetProductMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(ProductMaster[]), "masters", 0, false)}, 1506441323u, () => new GetProductMastersResponse(), null));
        }
        /** Masters */
        public ProductMaster[] Masters {
            get;
            set;
        }
        /// <summary>
        /// Masters stays null unless an array is passed, as in the factory result.
        /// </summary>
        public GetProductMastersResponse(ProductMaster[] masters = null) {
            Masters = masters;
        }
        /// <summary>
        /// Indexes other than 0 give null.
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
        /// There are no numeric fields, so any index returns a default-constructed Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A value that is not a ProductMaster[] throws InvalidCastException. Other indexes are
        /// ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // masters
                Masters = (ProductMaster[])value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetProductMastersResponse
} // BrateVo.DotRike
