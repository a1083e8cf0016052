using System;

namespace BrateVo.Drama
{
    /// <summary>
    /// 列挙の公開範囲。
    /// </summary>
    public enum EnumerableAccess
    {
        Public,
        Internal,
    }

    /// <summary>
    /// 列挙型を列挙できる値として公開する印。
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class EnumerableAttribute : Attribute
    {
        public EnumerableAttribute(EnumerableAccess access) { }
    }
}
