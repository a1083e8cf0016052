using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 必要アイテム (チケット) の登録とアクセサ
	/// </summary>
	partial class RequiredItemTicket : IRecordAccessor, IRecordNumberAccessor
	{
		static RequiredItemTicket()
		{
			TypeRepository.Register(typeof(RequiredItemTicket), new MergedChildTypeInfo(typeof(RequiredItemTicket), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "ticket_count", 0, true) }, 31721184, () => new RequiredItemTicket(), (int)RequiredItemType.Ticket, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return TicketCount;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)TicketCount;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: TicketCount = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: TicketCount = (int)value; break;
			}
		}
	}
}
