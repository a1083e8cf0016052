/*
 * Carries the response to a resource setting request: an asset root URL, an array of ResourceInfo
 * entries and an update time, at field indexes 0, 1 and 2. The layout is registered with
 * TypeRepository so the GeneratedCommon reflection layer can get and set each field by number.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetResourceSettingResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetResourceSettingResponse() {
            // Runs once, on first use of the class. The names and indexes 0 to 2 here must match
            // the case labels in Get and Set. The lambda builds a blank instance for the registry.
            TypeRepository.Register(typeof(GetResourceSettingResponse), new ComplexTypeInfo(typeof(GetResourceSettingResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(string), "asset_root_url", 0, false), new RecordFieldInfo(typeof(ResourceInfo[]), "resources", 1, false), new RecordFieldInfo(typeof(string), "resources_update_time", 2, false)}, 2777776728u, () => new GetResourceSettingResponse(), null));
        }
        /** AssetRootUrl */
        public string AssetRootUrl {
            get;
            set;
        }
        /** Resources */
        public ResourceInfo[] Resources {
            get;
            set;
        }
        /** ResourcesUpdateTime */
        public string ResourcesUpdateTime {
            get;
            set;
        }
        /// <summary>
        /// All three values default to null, as in the factory-built instance. Neither the URL nor
        /// the time string is parsed or validated here, and the update time stays a plain string.
        /// </summary>
        public GetResourceSettingResponse(string assetRootUrl = null, ResourceInfo[] resources = null, string resourcesUpdateTime = null) {
            AssetRootUrl = assetRootUrl;
            Resources = resources;
            ResourcesUpdateTime = resourcesUpdateTime;
        }
        /// <summary>
        /// Indexes 0, 1 and 2 map to AssetRootUrl, Resources and ResourcesUpdateTime. Any other
        /// index returns null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            object ret = null;
            switch (index) {
            case 0: // asset_root_url
                ret = AssetRootUrl;
                break;
            case 1: // resources
                ret = Resources;
                break;
            case 2: // resources_update_time
                ret = ResourcesUpdateTime;
                break;
            }
            return ret;
        }
        /// <summary>
        /// The fields are strings and an array, so no index has a numeric form, and every index
        /// returns a default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// Each case casts to its field's type, so a value of the wrong type throws
        /// InvalidCastException. Null is stored as is, and indexes outside 0 to 2 are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // asset_root_url
                AssetRootUrl = (string)value;
                break;
            case 1: // resources
                Resources = (ResourceInfo[])value;
                break;
            case 2: // resources_update_time
                ResourcesUpdateTime = (string)value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetResourceSettingResponse
} // BrateVo.DotRike
