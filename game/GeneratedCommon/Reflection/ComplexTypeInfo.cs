/*
 * Describes a record type: its ordered field list, a factory for new instances and an optional
 * accessor factory. Field keys are stored as UTF-8 bytes in a FarmHash-keyed table that maps each
 * key to the field's position. This lets a field be found from a string or straight from a byte
 * segment. Cloner and the serializer walk Fields in order and read or write each one through the
 * accessor by its Index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GeneratedCommon.Collections;
using GeneratedCommon.Text;

namespace GeneratedCommon.Reflection
{
    public class ComplexTypeInfo : RecordTypeInfo
    {
        RecordFieldInfo[] _fields;
        /// <summary>
        /// Values are positions in _fields, not RecordFieldInfo.Index.
        /// </summary>
        CompactDictionary<byte[], int, FarmHashEqualityComparer> _fieldKeyTable;
        readonly Func<object, IRecordAccessor> _getAccessor;

        private Func<object> _getInstance;

        public ComplexTypeInfo(Type type, IEnumerable<RecordFieldInfo> fields, int hashCode, Func<object> getInstance, Func<object, IRecordAccessor> getAccessor = null)
            : base(hashCode)
        {
            _getInstance = getInstance;
            _getAccessor = getAccessor;
            Type = type;

            _fields = fields as RecordFieldInfo[] ?? fields.ToArray();

            _fieldKeyTable = new CompactDictionary<byte[], int, FarmHashEqualityComparer>(
                fields.Select((info, index) => new KeyValuePair<byte[], int>(Encoding.UTF8.GetBytes(info.Key), index)));
        }

        /// <summary>
        /// Generated code gives the layout hash as a uint literal; its bits are kept as the int.
        /// </summary>
        public ComplexTypeInfo(Type type, IEnumerable<RecordFieldInfo> fields, uint hashCode, Func<object> getInstance, Func<object, IRecordAccessor> getAccessor = null)
            : this(type, fields, unchecked((int)hashCode), getInstance, getAccessor) { }

        public override Type Type { get; }

        public IEnumerable<RecordFieldInfo> Fields => _fields;

        public RecordFieldInfo GetField(string key)
        {
            // A missing key gives default(RecordFieldInfo), whose Key is null and Index zero.
            if (!_fieldKeyTable.TryGet<string, FarmHashStringEqualityComparer>(key, out var index)) return default;
            return _fields[index];
        }

        public RecordFieldInfo GetField(ArraySegment<byte> key)
        {
            if (!_fieldKeyTable.TryGet<ArraySegment<byte>, FarmHashAsymmetricEqualityComparer>(key, out var index)) return default;
            return _fields[index];
        }

        /// <summary>
        /// Without a delegate, the instance itself must implement IRecordAccessor, or the cast
        /// throws.
        /// </summary>
        public override IRecordAccessor GetAccessor(object instance) => _getAccessor != null ? _getAccessor.Invoke(instance) : (IRecordAccessor)instance;

        public override object GetInstance() => _getInstance.Invoke();
    }
}
