/*
 * Holds a method name and a JSON key as two settable, nullable strings.
 */
#nullable enable

namespace GeneratedCommon.Api
{
    public class ExtractionSetting
    {
        public string? MethodName { get; set; }
        public string? JsonKey { get; set; }
    }
}
