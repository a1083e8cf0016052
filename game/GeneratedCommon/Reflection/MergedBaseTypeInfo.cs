/*
 * Describes the base of a family of record types told apart by an integer discriminator. Its
 * instance factory always returns null and IsBase is true, so Cloner resolves the runtime type's
 * info instead. The child infos are looked up from TypeRepository on first use rather than in the
 * constructor. GetType maps a discriminator to the matching child through a table built on its
 * first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.Reflection
{
    public class MergedBaseTypeInfo : ComplexTypeInfo
    {
        IEnumerable<Type> _children;
        IEnumerable<ComplexTypeInfo> _childrenInfo = null;
        Dictionary<int, ComplexTypeInfo> _childrenTable = null;

        public MergedBaseTypeInfo(Type type, IEnumerable<RecordFieldInfo> fields, int hashCode, IEnumerable<Type> children, Func<object, IRecordAccessor> getAccessor = null)
            : base(type, fields, hashCode, () => null, getAccessor)
        {
            _children = children;
        }

        public override bool IsBase => true;

        public IEnumerable<ComplexTypeInfo> Children
        {
            get
            {
                if (_childrenInfo == null)
                {
                    _childrenInfo = _children.Select(x => (ComplexTypeInfo)TypeRepository.Get(x)).ToArray();
                    // The type list is dropped once resolved; a non-null _childrenInfo marks that
                    // step as done.
                    _children = null;
                }
                return _childrenInfo;
            }
        }

        public IEnumerable<RecordFieldInfo> AllFields
        {
            get
            {
                foreach (var child in Children)
                    foreach (var field in child.Fields)
                        yield return field;
            }
        }

        public override RecordTypeInfo GetType(int discriminator)
        {
            if (_childrenTable == null)
            {
                // Every child needs a non-null Discriminator and no two may share one, or building
                // the table throws. An unknown discriminator makes the lookup throw
                // KeyNotFoundException.
                _childrenTable = Children.ToDictionary(x => x.Discriminator.Value);
            }

            return _childrenTable[discriminator];
        }
    }
}
