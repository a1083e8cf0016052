/*
 * Describes one record field: its key, its Index for accessor Get and Set, whether the serializer
 * reads it as a Number, and its type info.
 */
using System;
using System.Buffers;

namespace GeneratedCommon.Reflection
{
    public struct RecordFieldInfo
    {
        readonly Type _t;
        RecordTypeInfo _ti;
        /// <summary>
        /// Resolved through TypeRepository on first read and kept in _ti.
        /// </summary>
        public RecordTypeInfo Type => _ti ?? (_ti = TypeRepository.Get(_t));

        public string Key { get; }
        public int Index { get; }

        public bool IsNumber { get; }

        public RecordFieldInfo(Type type, string key, int index, bool isNumber = false)
        {
            _t = type;
            _ti = null;
            Key = key;
            Index = index;
            IsNumber = isNumber;
        }
    }

}
