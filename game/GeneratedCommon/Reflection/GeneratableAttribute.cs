using System;

namespace GeneratedCommon.Reflection
{
    /// <summary>
    /// 生成されたレコード型の印。引数は型のハッシュ。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class GeneratableAttribute : Attribute
    {
        public GeneratableAttribute(int hash) { }
    }

    /// <summary>
    /// 生成対象のグループ名 (all, master, client, 型名...) の印。
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class GeneratablePropertyAttribute : Attribute
    {
        public GeneratablePropertyAttribute(string name) { }
    }
}
