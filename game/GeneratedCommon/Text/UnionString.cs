namespace GeneratedCommon.Text
{
    /// <summary>
    /// A text held either as a .NET string or as UTF-8 bytes.
    /// </summary>
    public readonly struct UnionString
    {
        readonly string _string;
        readonly Utf8String _utf8;

        public UnionString(string s) { _string = s; _utf8 = default; }
        public UnionString(Utf8String s) { _string = null; _utf8 = s; }

        public override string ToString() => _string ?? _utf8.ToString();
    }
}
