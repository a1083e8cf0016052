/*
 * Bundles two strings, a version and a language code, as a two-field record that the item guide,
 * item, language, player exp and product requests all carry as their Option. Field indexes 0 and 1
 * are registered with TypeRepository and served by the Get and Set switches.
 */
using System;
using System.Numerics;

using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;

namespace BrateVo.DotRike {
    public class GetMastersOption : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        static GetMastersOption() {
            // Runs once on first use. "version" at 0 and "language_code" at 1 must stay matched
            // with the case labels in Get and Set. The lambda builds a blank instance for the
            // registry.
            TypeRepository.Register(typeof(GetMastersOption), new ComplexTypeInfo(typeof(GetMastersOption), new RecordFieldInfo[] { new RecordFieldInfo(typeof(string), "version", 0, false), new RecordFieldInfo(typeof(string), "language_code", 1, false)}, 8734191u, () => new GetMastersOption(), null));
        }
        /** Version */
        public string Version {
            get;
            set;
        }
        /** LanguageCode */
        public string LanguageCode {
            get;
            set;
        }
        /// <summary>
        /// Both strings default to null, so the factory yields an option with neither value set.
        /// Neither string is checked for format.
        /// </summary>
        public GetMastersOption(string version = null, string languageCode = null) {
            Version = version;
            LanguageCode = languageCode;
        }
        /// <summary>
        /// Index 0 gives Version, 1 gives LanguageCode, and any other index gives null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            object ret = null;
            switch (index) {
            case 0: // version
                ret = Version;
                break;
            case 1: // language_code
                ret = LanguageCode;
                break;
            }
            return ret;
        }
        /// <summary>
        /// Both fields are strings, so no index has a numeric form, and every index returns a
        /// default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            Number ret = new GeneratedCommon.Serialization.Number();
            switch (index) {
            }
            return ret;
        }
        /// <summary>
        /// A non-string value throws InvalidCastException. Null is stored as is, and indexes other
        /// than 0 and 1 are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0: // version
                Version = (string)value;
                break;
            case 1: // language_code
                LanguageCode = (string)value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
    } // GetMastersOption
} // BrateVo.DotRike
