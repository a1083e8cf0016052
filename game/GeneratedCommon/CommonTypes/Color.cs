/*
 * Holds an ARGB color whose alpha may be absent, exposed both as properties and through
 * index-based record access. The static constructor registers field metadata with TypeRepository,
 * and the indexes 0 to 3 given there for a, r, g and b are the same indexes that the Get, Set,
 * GetNumber and SetNumber switches use. Serialize and Deserialize handle the fields in the fixed
 * order A, R, G, B, and both sides must keep that order.
 */
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace GeneratedCommon.CommonTypes
{
	public struct Color : IRecordAccessor, IRecordNumberAccessor
		, ISerializable
	{
		byte? _A;
		byte _R;
		byte _G;
		byte _B;

		public override string ToString() => $"A={A}, R={R}, G={G}, B={B}";

		public byte? A { get => _A; set => _A = value; }
		public byte R { get => _R; set => _R = value; }
		public byte G { get => _G; set => _G = value; }
		public byte B { get => _B; set => _B = value; }
		public Color(byte? a = default, byte r = default, byte g = default, byte b = default)
		{
			_A = a;
			_R = r;
			_G = g;
			_B = b;
		}
		/// <summary>
		/// A struct's static constructor is triggered by static member access, such as Activator,
		/// or by an explicitly declared constructor, and not by default(Color). Registration
		/// therefore waits for one of those.
		/// </summary>
		static Color()
		{
			TypeRepository.Register(typeof(Color), new ComplexTypeInfo(typeof(Color),
				new RecordFieldInfo[] {
					new RecordFieldInfo(typeof(byte?), "a", 0, true),
					new RecordFieldInfo(typeof(byte), "r", 1, true),
					new RecordFieldInfo(typeof(byte), "g", 2, true),
					new RecordFieldInfo(typeof(byte), "b", 3, true),
				},
				-1029929315, ()=>new Color(), null));
		}
		/// <summary>
		/// Returns the field boxed; a missing A comes back as null, and so does any unknown index.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch(index) {
				case 0: return A;
				case 1: return R;
				case 2: return G;
				case 3: return B;
				default: return null;
			}
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch(index) {
				case 0: return (Number)A;
				case 1: return (Number)R;
				case 2: return (Number)G;
				case 3: return (Number)B;
				default: return default(Number);
			}
		}
		/// <summary>
		/// The casts unbox, so value must be a boxed byte, or for A a boxed byte or null; a boxed
		/// int throws InvalidCastException. Unknown indexes are ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch(index) {
				case 0: A = (byte?)value; break;
				case 1: R = (byte)value; break;
				case 2: G = (byte)value; break;
				case 3: B = (byte)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch(index) {
				case 0: A = (byte?)value; break;
				case 1: R = (byte)value; break;
				case 2: G = (byte)value; break;
				case 3: B = (byte)value; break;
			}
		}
		int ISerializable.Discriminator => 0;
		/// <summary>
		/// The incoming Indexes is not passed on; each field is written with default(Indexes).
		/// </summary>
		public void Serialize(ref Formatter f, Indexes i = default)
		{
			SerializeExetnsions.Write(ref f, ref _A, default(Indexes));
			SerializeExetnsions.Write(ref f, ref _R, default(Indexes));
			SerializeExetnsions.Write(ref f, ref _G, default(Indexes));
			SerializeExetnsions.Write(ref f, ref _B, default(Indexes));
		}
		/// <summary>
		/// Must read in the same A, R, G, B order that Serialize writes.
		/// </summary>
		public void Deserialize(ref Parser p, Indexes i = default)
		{
			SerializeExetnsions.Read(ref p, ref _A, default(Indexes));
			SerializeExetnsions.Read(ref p, ref _R, default(Indexes));
			SerializeExetnsions.Read(ref p, ref _G, default(Indexes));
			SerializeExetnsions.Read(ref p, ref _B, default(Indexes));
		}
		/// <summary>
		/// Returns a boxed Shapes, so callers can create instances through IActivator without
		/// naming Color.
		/// </summary>
		public static IActivator Activator => default(Shapes);
		public struct Shapes : SActivator<Color>, SRead<Color>, SWrite<Color>, IActivator
		{
			public Color CreateInstance(int discriminator) => default(Color);
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
			public void Write(ref Formatter f, ref Color x, Indexes i = default)
				=> SerializeExetnsions.WriteStruct(ref f, ref x, i);
			public bool Read(ref Parser p, ref Color x, Indexes i = default)
				=> SerializeExetnsions.ReadStruct<Color, Shapes>(ref p, ref x, i);
		}
	}
}
