using GeneratedCommon.Reflection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace GeneratedCommon.Serialization
{
	public class SampleSerializerFactory : ISerializerFactory
	{
		/// <summary>
		/// The reader wraps a MemoryStream over the caller's bytes without copying them, so the
		/// segment must stay unchanged while it is being read.
		/// </summary>
		public IDeserializer GetDeserializer(ArraySegment<byte> data) => new SampleDeserializer(new StreamReader(new MemoryStream(data.Array, data.Offset, data.Count)));
		public ISerializer GetSerializer() => new SampleSerializer();
	}

	class SampleSerializer : ISerializer
	{
		MemoryStream _m;
		StreamWriter _s;
		/// <summary>
		/// ToArray copies the whole stream, after the text buffered in the StreamWriter is flushed.
		/// </summary>
		public ArraySegment<byte> Full { get { _s.Flush(); return new ArraySegment<byte>(_m.ToArray()); } }
		public SampleSerializer()
		{
			_m = new MemoryStream();
			_s = new StreamWriter(_m);
		}

		/// <summary>
		/// Disposing the writer also closes the MemoryStream, after which Full can no longer be
		/// taken.
		/// </summary>
		public void Dispose() => _s.Dispose();

		public void Serialize(object value)
		{
			// A null value is written as a line holding one NUL character, so a reader can tell
			// that a null array item or field was there.
			if (value == null) { _s.WriteLine('\0'); return; }

			var ti = TypeRepository.Get(value.GetType());
			// Enums and bools are written as numbers (a bool as 1 or 0).
			if (ti.IsEnum() || value is bool)
			{
				_s.WriteLine(Convert.ToInt64(value));
			}
			else if (ti.IsSimple)
			{
				_s.WriteLine(value.ToString());
			}
			else
			{
				if (ti.IsArray())
				{
					var arr = (IList)value;
					// An array is written as its item count on one line, followed by each item in
					// turn.
					_s.WriteLine(arr.Count);
					foreach (var item in arr)
					{
						Serialize(item);
					}
				}
				else
				{
					// A derived type first writes its discriminator so the reader can choose the
					// concrete type before reading the fields.
					if (ti.IsChild) _s.WriteLine(ti.Discriminator.Value);

					var accessor = ti.GetAccessor(value);

					var cti = (ComplexTypeInfo)ti;
					foreach (var item in cti.Fields)
					{
						// Each field is written as its key line followed by its value.
						_s.WriteLine(item.Key);

						var longValue = accessor.Get(item.Index);
						Serialize(longValue);
					}
				}
			}
		}
	}
}
