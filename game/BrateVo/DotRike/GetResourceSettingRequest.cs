/*
 * Carries one ClientPlatformType enum at field index 0, reachable both as a boxed object through
 * Get and Set and as a Number through GetNumber and SetNumber. It is the only record here with an
 * entry in the numeric switches.
 */
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetResourceSettingRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetResourceSettingRequest() {
            // Runs once on first use. The final flag is true here and false for every other field
            // in these files, and this is also the only field with GetNumber and SetNumber cases.
            TypeRepository.Register(typeof(GetResourceSettingRequest), new ComplexTypeInfo(typeof(GetResourceSettingRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(ClientPlatformType), "client_platform", 0, true)}, 4142179287u, () => new GetResourceSettingRequest(), null));
        }
        /** ClientPlatform */
        public ClientPlatformType ClientPlatform {
            get;
            set;
        }
        /// <summary>
        /// The default is the enum's zero value, which the parameterless factory also gives.
        /// </summary>
        public GetResourceSettingRequest(ClientPlatformType clientPlatform = default(ClientPlatformType)) {
            ClientPlatform = clientPlatform;
        }
        /// <summary>
        /// Index 0 returns the enum boxed as an object. Other indexes return null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            object ret = null;
            switch (index) {
            case 0: // client_platform
                ret = ClientPlatform;
                break;
            }
            return ret;
        }
        /// <summary>
        /// The enum is first converted to int, then to Number, so the number carries the enum's
        /// underlying integer. Other indexes get a default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            case 0: // client_platform
                ret = (Number)(int)ClientPlatform;
                break;
            }
            return ret;
        }
        /// <summary>
        /// Unboxing a null value throws NullReferenceException, and a value of the wrong boxed type
        /// throws InvalidCastException.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // client_platform
                ClientPlatform = (ClientPlatformType)value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            case 0: // client_platform
                // Casting int to an enum does no range check, so any integer is stored, even one
                // that matches no named member.
                ClientPlatform = (ClientPlatformType)(int)value;
                break;
            }
        }
    } // GetResourceSettingRequest
} // BrateVo.DotRike
