using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// リソース情報の登録とアクセサ
	/// </summary>
	partial class ResourceInfo : IRecordAccessor, IRecordNumberAccessor
	{
		static ResourceInfo()
		{
			TypeRepository.Register(typeof(ResourceInfo), new ComplexTypeInfo(typeof(ResourceInfo), new RecordFieldInfo[] { new RecordFieldInfo(typeof(string), "version", 0, false), new RecordFieldInfo(typeof(string), "url", 1, false) }, 515428898, () => new ResourceInfo(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Version;
				case 1: return Url;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Version = (string)value; break;
				case 1: Url = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
	}
}
