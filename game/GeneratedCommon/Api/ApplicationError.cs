/*
 * Carries a server-side error as a record with three fields: a type, a message and an optional
 * numeric code. The record can be reached three ways: by field index, through numeric accessors
 * for its number fields, and through a binary Serialize/Deserialize pair that reads and writes the
 * fields in a fixed order. The static constructor registers the field names, indices and a factory
 * with TypeRepository. Shapes lets the generic Formatter and Parser routines create, write and
 * read the class.
 */
using GeneratedCommon.Api.Perf;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Generic;

namespace GeneratedCommon.Api
{
	/// <summary>
	/// サーバーが返却するエラー情報
	/// </summary>
	public partial class ApplicationError
	{
		/// <summary>
		/// エラー属性
		/// </summary>
		private ApplicationErrorType _Type;

		/// <summary>
		/// メッセージ
		/// </summary>
		private string _Message;

		private int? _MessageCode;

		/// <summary>
		/// Returns only Type and Message, read through the properties; MessageCode is left out, so
		/// deconstructing into two variables drops it.
		/// </summary>
		public void Deconstruct(out ApplicationErrorType type, out string message) {
			var t1 = this.Type;
			var t2 = this.Message;
			type = t1;
			message = t2;
		}
	}

	public partial class ApplicationError : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.Perf.Serialization.ISerializable
	{
		// === メンバアクセス === 

		/// <summary>
		/// エラー属性
		/// </summary>
		public ApplicationErrorType Type { get => _Type; set => _Type = value; }

		/// <summary>
		/// メッセージ
		/// </summary>
		public string Message { get => _Message; set => _Message = value; }

		public int? MessageCode { get => _MessageCode; set => _MessageCode = value; }

		public ApplicationError() {
		}

		/// <summary>
		/// All three parameters have defaults, yet a call with no arguments binds to the
		/// parameterless constructor, which leaves every field at its default.
		/// </summary>
		public ApplicationError(ApplicationErrorType type = default, string message = default, int? messageCode=default) {
			this.Type = type;
			this.Message = message;
			this.MessageCode = messageCode;
		}

		/// <summary>
		/// The indices 0, 1 and 2 registered here are the same ones the Get, Set, GetNumber and
		/// SetNumber switches use, so adding or reordering a field means changing all of them
		/// together.
		/// </summary>
		static ApplicationError() {
			// register type info.
			TypeRepository.Register(typeof(ApplicationError), new ComplexTypeInfo(
				typeof(ApplicationError),
				new List<RecordFieldInfo>() {
					new RecordFieldInfo(typeof(ApplicationErrorType), "type", 0, true),
					new RecordFieldInfo(typeof(String), "message", 1, false),
					new RecordFieldInfo(typeof(int?), "message_code", 2, true)
				},
				1396607198,
				() => new ApplicationError(),
				null
			));
		}

		/// <summary>
		/// An index outside 0 to 2 returns null instead of throwing.
		/// </summary>
		object IRecordAccessor.Get(int index) {
			switch (index) {
				case 0: return Type;
				case 1: return Message;
				case 2: return MessageCode;
				default: return null;
			}
		}

		/// <summary>
		/// Only the numeric fields answer: index 0 gives the enum's int value and index 2 gives the
		/// nullable code. Message and unknown indices give default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index) {
			switch (index) {
				case 0: return (Number)(int)Type;
				case 2: return (Number)(MessageCode);
			}
			return default;
		}

		/// <summary>
		/// Values are cast directly, so a boxed value of the wrong type throws
		/// InvalidCastException; an unknown index is silently ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value) {
			switch (index) {
				case 0: Type = (ApplicationErrorType)value; break;
				case 1: Message = (String)value; break;
				case 2: MessageCode = (int?)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value) {
			switch (index) {
				case 0: Type = (ApplicationErrorType)(int)value; break;
				case 2: MessageCode = (int?)value; break;
			}
		}

		int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;

		/// <summary>
		/// Writes Type, Message, then MessageCode, and Deserialize reads them in that same order;
		/// changing one order without the other misreads the stream. The Indexes argument is not
		/// used.
		/// </summary>
		public virtual void Serialize(ref Formatter f, Indexes i = default) {
			// Type
			Api.Perf.ApplicationErrorTypePse.Write(ref f, ref _Type);
			// Message
			f.Write(ref _Message);
			// MessageCode
			f.Write(ref _MessageCode);
		}

		public virtual void Deserialize(ref Parser p, Indexes i = default) {
			// Type
			Api.Perf.ApplicationErrorTypePse.Read(ref p, ref _Type);
			// Message
			p.Read(ref _Message);
			// MessageCode
			p.Read(ref _MessageCode);
		}

		public static IActivator Activator => default(Shapes);

		/// <summary>
		/// Stateless shape used as a type argument so Formatter and Parser go through WriteClass
		/// and ReadClass for this class; CreateInstance ignores the discriminator, which is fixed
		/// at 0 anyway.
		/// </summary>
		public struct Shapes : SActivator<ApplicationError>, SRead<ApplicationError>, SWrite<ApplicationError>, IActivator {
			public ApplicationError CreateInstance(int discriminator) => new ApplicationError();
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);

			public void Write(ref Formatter f, ref ApplicationError x, Indexes i = default) => f.WriteClass(ref x, i);
			public bool Read(ref Parser p, ref ApplicationError x, Indexes i = default) => p.ReadClass<ApplicationError, ApplicationError.Shapes>(ref x, i);
		}
	}
}
