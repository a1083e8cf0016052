using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 文書の項目 (本文、見出し、URL ボタン)
	/// </summary>
	public class DocumentItem : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public DocumentItemType Type { get; set; }
		public string Text { get; set; }

		public DocumentItem(DocumentItemType type = DocumentItemType.Text, string text = null)
		{
			Type = type;
			Text = text;
		}

		static DocumentItem()
		{
			TypeRepository.Register(typeof(DocumentItem), new ComplexTypeInfo(typeof(DocumentItem), new RecordFieldInfo[] { new RecordFieldInfo(typeof(DocumentItemType), "type", 0, true), new RecordFieldInfo(typeof(string), "text", 1, false) }, 970570438, () => new DocumentItem(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Type;
				case 1: return Text;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)(int)Type;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Type = (DocumentItemType)value; break;
				case 1: Text = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Type = (DocumentItemType)(int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
