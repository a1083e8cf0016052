/*
 * Declares three attribute types that only store the values given to their constructors: a name
 * for a property, a name plus an element type for a collection property, and a source type for a
 * class.
 */
using System;

namespace WelneLio
{
    [AttributeUsage(AttributeTargets.Property)]
    public class BindingPropertyAttribute : Attribute
    {
        public string Name { get; }

        public BindingPropertyAttribute(string name) => Name = name;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class BindingCollectionAttribute : Attribute
    {
        public string Name { get; }
        public Type ElementType { get; }

        public BindingCollectionAttribute(string name, Type elemenType)
        {
            Name = name;
            ElementType = elemenType;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DataContextTypeAttribute : Attribute
    {
        public Type SourceType { get; }
        public DataContextTypeAttribute(Type type)
        {
            SourceType = type;
        }
    }
}
