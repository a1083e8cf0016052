/*
 * Lists four modes: None, Cookie, HttpHeader and PostParameter.
 */
#nullable enable

namespace GeneratedCommon.Api
{
    public enum ParameterMode
    {
        None,
        Cookie,
        HttpHeader,
        PostParameter,
    }
}
