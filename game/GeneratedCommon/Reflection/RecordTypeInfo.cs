/*
 * Abstract base for per-type metadata, holding the described Type and a hash code. By default it
 * reports neither simple, base nor child, returns itself for any discriminator, gives no accessor,
 * and creates instances and arrays through reflection.
 */
using System;

namespace GeneratedCommon.Reflection
{
    public abstract class RecordTypeInfo
    {
        public abstract Type Type { get; }
        public int HashCode { get; }

        internal RecordTypeInfo() { }
        protected RecordTypeInfo(int hashCode) => HashCode = hashCode;

        public virtual bool IsSimple => false;
        public virtual bool IsBase => false;
        /// <summary>
        /// A subclass becomes a child only by overriding Discriminator to return a value.
        /// </summary>
        public bool IsChild => Discriminator.HasValue;
        public virtual int? Discriminator => null;

        public virtual RecordTypeInfo GetType(int discriminator) => this;
        public virtual object GetInstance() => Activator.CreateInstance(Type);
        public virtual Array GetArray(int length) => Array.CreateInstance(Type, length);
        public virtual IRecordAccessor GetAccessor(object instance) => null;
    }
}
