using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Binary;
using GeneratedCommon.Serialization.Json;
using Xunit;
using PerfFactory = GeneratedCommon.Serialization.PerfInterop.SerializerFactory;

namespace DotRike.Tests
{
	public class SerializationTests
	{
		static Sample Full() => new Sample
		{
			Id = -7, Name = "名前 \"q\"", Score = 42, Kind = Kind.Large, Values = new[] { 1.5, -0.25, 1e300 },
			At = new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.Zero), Pet = new Dog { Name = "Pochi", Age = 3 },
			Big = (1UL << 63) + 5,
		};

		public static IEnumerable<object[]> Factories() => new[]
		{
			new object[] { JsonSerializerFactory.Instance }, new object[] { MessagePackSerializerFactory.Instance }, new object[] { PerfFactory.Instance },
		};

		static void AssertSame(Sample a, Sample b)
		{
			Assert.Equal((a.Id, a.Name, a.Score, a.Kind, a.At, a.Big), (b.Id, b.Name, b.Score, b.Kind, b.At, b.Big));
			Assert.Equal(a.Values, b.Values);
			Assert.Equal(((Dog)a.Pet)?.Name, ((Dog)b.Pet)?.Name);
			Assert.Equal(((Dog)a.Pet)?.Age, ((Dog)b.Pet)?.Age);
		}

		[Theory]
		[MemberData(nameof(Factories))]
		public void RecordRoundTripsWithNullFields(ISerializerFactory factory)
		{
			var full = Full();
			AssertSame(full, factory.Deserialize<Sample>(factory.SerializeToBytes(full)));
			// A null field is left out (JSON), cleared in the bitmap (MessagePack) or written as nil (Perf).
			var sparse = new Sample { Id = 1, At = full.At };
			AssertSame(sparse, factory.Deserialize<Sample>(new MemoryStream(factory.SerializeToBytes(sparse))));
		}

		[Fact]
		public void JsonTextOfNumbersDatesAndChildren()
		{
			var json = Full().ToJson();
			Assert.Contains("\"big\":9223372036854775813", json);
			Assert.Contains("\"at\":\"2024/05/06 16:08:09\"", json); // Japan time
			Assert.Contains("\"pet\":{\"discriminator\":1,\"name\":\"Pochi\"", json);
			Assert.DoesNotContain("score", new Sample().ToJson());
		}

		[Fact]
		public void SampleFormatRoundTripsAChildRecordByItsBase()
		{
			var f = new SampleSerializerFactory();
			var dog = (Dog)f.Deserialize<Pet>(f.SerializeToBytes(new Dog { Name = "Hachi", Age = 9 }));
			Assert.Equal(("Hachi", 9), (dog.Name, dog.Age));
		}

		class TrickleStream : MemoryStream
		{
			public TrickleStream(byte[] b) : base(b) { }
			public override bool CanSeek => false;
			public override long Length => throw new NotSupportedException();
			public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken ct) => base.ReadAsync(buffer, offset, Math.Min(count, 1), ct);
			public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken ct = default) => base.ReadAsync(buffer.Slice(0, Math.Min(buffer.Length, 1)), ct);
		}

		[Fact]
		public async Task DeserializeAsyncReadsAStreamThatTricklesBytes()
		{
			var bytes = MessagePackSerializerFactory.Instance.SerializeToBytes(Full());
			AssertSame(Full(), await MessagePackSerializerFactory.Instance.DeserializeAsync<Sample>(new TrickleStream(bytes)));
		}

		[Fact]
		public void StringEndingInALoneHighSurrogateEnds()
		{
			var work = Task.Run(() => (
				"a\uD800".ToJson(),
				MessagePackSerializerFactory.Instance.Deserialize<string>(MessagePackSerializerFactory.Instance.SerializeToBytes("a\uD800"))));
			Assert.True(work.Wait(5000));
			Assert.Equal(("\"a\uFFFD\"", "a\uFFFD"), work.Result);
		}

		[Fact]
		public void TruncatedOrBrokenInputIsRejected()
		{
			var bytes = MessagePackSerializerFactory.Instance.SerializeToBytes(Full());
			Assert.Throws<FormatException>(() => MessagePackSerializerFactory.Instance.Deserialize<Sample>(bytes.Take(bytes.Length / 2).ToArray()));
			// A Perf string header promising 4 bytes with none behind it.
			Assert.Throws<FormatException>(() => { var p = new Parser(new byte[] { 0xa4 }); p.Read(out string _); });
			// JSON that stops inside a record gives no record.
			Assert.Null(JsonSerializerFactory.Deserialize<Sample>("{\"id\":1,\"name\":\"ab"));
			Assert.Throws<JsonDeserializerException>(() => JsonSerializerFactory.Deserialize<Sample>("{\"id\":tru}"));
			// An unknown child discriminator.
			Assert.Throws<KeyNotFoundException>(() => JsonSerializerFactory.Deserialize<Pet>("{\"discriminator\":9}"));
		}

		[Fact]
		public void JsonReadsAnAliasOverALiteralBeforeAnotherField()
		{
			var s = JsonSerializerFactory.Deserialize<Switch>("{\"on\":true,\"n\":3}");
			Assert.Equal((true, 3), (s.On.Value, s.N));
		}

		[Fact]
		public void ChangesReachSubscribersAndTravelAsDeltaWrites()
		{
			var src = new Board();
			var queue = new IndexesQueue();
			src.Subscribe((_, i) => queue.Add(i), invokeImmediately: false);
			var seen = new List<int>();
			using (src.GetObservable(new Indexes(1, 2), b => b.Cells[2]).Subscribe(v => seen.Add(v)))
			{
				src.SetCell(2, 5); src.SetCell(3, 7); src.SetTitle("t"); src.SetCell(2, 5);
			}
			src.SetCell(2, 6);
			Assert.Equal(new[] { 0, 5, 5 }, seen); // immediate value, then changes of [1.2] only
			Assert.Equal("[3]{[1.2] / [1.3] / [0]}", queue.Dump());

			var f = new Formatter(16);
			src.Write(queue, ref f);
			using var memory = f.GetMemory();
			var dst = new Board();
			var changed = new List<Indexes>();
			dst.Subscribe((_, i) => changed.Add(i), invokeImmediately: false);
			var p = new Parser(memory.Memory.Span);
			dst.Read(ref p);
			Assert.Equal(queue, changed);
			Assert.Equal(("t", 6, 7), (dst.Title, dst.Cells[2], dst.Cells[3]));

			// A whole-object change swallows the paths before and after it.
			queue.Add(Indexes.Empty); queue.Add(new Indexes(1, 1));
			Assert.Equal(new[] { Indexes.Empty }, queue);
		}

		[Fact]
		public void IndexesDeltaAndMatchRules()
		{
			var a = new Indexes(1, 2);
			Assert.Equal(IndexesDeltaMode.Rank2, new Indexes(1, 5).Delta(a));
			Assert.Equal(IndexesDeltaMode.Intra, new Indexes(4, 5).Delta(a)); // two components changed
			Assert.Equal(IndexesDeltaMode.Intra, new Indexes(1, 2, 3).Delta(a)); // other length
			Assert.Equal(IndexesDeltaMode.Intra, new Indexes(1, 2, 3, 4).Delta(new Indexes(1, 2, 3, 5))); // longer than 3
			Assert.True(a.Match(Indexes.Empty) && a.Match(new Indexes(1)) && a.Match(new Indexes(1, 2, 7)));
			Assert.False(a.Match(new Indexes(1, 3)));
			var (head, rest) = Indexes.Empty;
			Assert.Equal((-1, Indexes.Empty), (head, rest));
			Assert.Equal(new Indexes(1, 2, 3, 4, 5, 6, 7), new Indexes(1, 2, 3).Append(4, 5).Append(6).Append(7));
			Assert.Throws<InvalidOperationException>(() => new Indexes(1, 2, 3, 4, 5, 6, 7).Append(8));
		}
	}

	// Records shaped like the generated models of 005 and 009: registered in TypeRepository from
	// their static constructors, with index accessors and Perf Serialize/Deserialize.
	public enum Kind { None, Small, Large }

	public class Sample : IRecordAccessor, IRecordNumberAccessor, ISerializable
	{
		static Sample() => TypeRepository.Register(typeof(Sample), new ComplexTypeInfo(typeof(Sample), new[]
		{
			new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(string), "name", 1),
			new RecordFieldInfo(typeof(int?), "score", 2, true), new RecordFieldInfo(typeof(Kind), "kind", 3),
			new RecordFieldInfo(typeof(double[]), "values", 4), new RecordFieldInfo(typeof(DateTimeOffset), "at", 5, true),
			new RecordFieldInfo(typeof(Pet), "pet", 6), new RecordFieldInfo(typeof(ulong), "big", 7, true),
		}, 3362626663u, () => new Sample()));

		public int Id; public string Name; public int? Score; public Kind Kind; public double[] Values;
		public DateTimeOffset At; public Pet Pet; public ulong Big;

		public static IActivator Activator { get; } = new SampleActivator();
		class SampleActivator : IActivator { public object CreateInstance(int discriminator) => new Sample(); }

		public object Get(int index) => index switch
		{
			0 => Id, 1 => Name, 2 => Score, 3 => Kind, 4 => Values, 5 => At, 6 => Pet, 7 => Big, _ => null,
		};

		public void Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Name = (string)value; break;
				case 2: Score = (int?)value; break;
				case 3: Kind = (Kind)value; break;
				case 4: Values = (double[])value; break;
				case 5: At = (DateTimeOffset)value; break;
				case 6: Pet = (Pet)value; break;
				case 7: Big = (ulong)value; break;
			}
		}

		public Number GetNumber(int index) => index switch { 0 => Id, 2 => Score, 5 => At, 7 => Big, _ => default };

		public void SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = value; break;
				case 2: Score = value; break;
				case 5: At = value; break;
				case 7: Big = (ulong)value; break;
			}
		}

		public int Discriminator => 0;

		public void Serialize(ref Formatter f, Indexes i = default)
		{
			f.Write(ref Id); f.Write(ref Name); f.Write(ref Score); f.Write(ref Kind);
			f.Write(ref Values); f.Write(ref At); f.WriteClass(ref Pet); f.Write(ref Big);
		}

		public void Deserialize(ref Parser p, Indexes i = default)
		{
			p.Read(ref Id); p.Read(ref Name); p.Read(ref Score); p.Read(ref Kind);
			p.Read(ref Values); p.Read(ref At); p.ReadClass<Pet, Pet.Shapes>(ref Pet); p.Read(ref Big);
		}
	}

	public abstract class Pet : IRecordAccessor, ISerializable
	{
		static Pet() => TypeRepository.Register(typeof(Pet),
			new MergedBaseTypeInfo(typeof(Pet), new RecordFieldInfo[0], 11, new[] { typeof(Dog) }));

		public abstract object Get(int index);
		public abstract void Set(int index, object value);
		public abstract int Discriminator { get; }
		public abstract void Serialize(ref Formatter f, Indexes i = default);
		public abstract void Deserialize(ref Parser p, Indexes i = default);

		public struct Shapes : SActivator<Pet>
		{
			public Pet CreateInstance(int discriminator) => discriminator == 1 ? new Dog() : throw new ArgumentException();
		}
	}

	public class Dog : Pet
	{
		static Dog() => TypeRepository.Register(typeof(Dog), new MergedChildTypeInfo(typeof(Dog),
			new[] { new RecordFieldInfo(typeof(string), "name", 0), new RecordFieldInfo(typeof(int), "age", 1) }, 12, () => new Dog(), 1));

		public string Name; public int Age;
		public override object Get(int index) => index == 0 ? Name : Age;
		public override void Set(int index, object value) { if (index == 0) Name = (string)value; else Age = (int)value; }
		public override int Discriminator => 1;
		public override void Serialize(ref Formatter f, Indexes i = default) { f.Write(ref Name); f.Write(ref Age); }
		public override void Deserialize(ref Parser p, Indexes i = default) { p.Read(ref Name); p.Read(ref Age); }
	}

	// An alias over bool, and a record holding it before another field.
	public struct Flag : ITypeAlias<bool>
	{
		public Flag(bool value) => Value = value;
		public bool Value { get; }
		object ITypeAlias.Value => Value;
	}

	public class Switch : IRecordAccessor
	{
		static Switch() => TypeRepository.Register(typeof(Switch), new ComplexTypeInfo(typeof(Switch),
			new[] { new RecordFieldInfo(typeof(Flag), "on", 0), new RecordFieldInfo(typeof(int), "n", 1) }, 13, () => new Switch()));

		public Flag On; public int N;
		public object Get(int index) => index == 0 ? On : N;
		public void Set(int index, object value) { if (index == 0) On = (Flag)value; else N = (int)value; }
	}

	// A model whose changes are named by paths: [0] is Title, [1.k] is Cells[k].
	public class Board : HierarchicalBindableBase<Board>
	{
		public string Title;
		public int[] Cells = new int[8];

		public void SetTitle(string title) { Title = title; Change(0); }
		public void SetCell(int k, int value) { Cells[k] = value; Change(1, k); }

		protected override void WriteImpl(Indexes i, ref Formatter f)
		{
			var (head, rest) = i;
			if (head != 1) f.Write(ref Title);
			if (head != 0) f.Write(ref Cells, rest);
		}

		protected override void ReadImpl(Indexes i, ref Parser p)
		{
			var (head, rest) = i;
			if (head != 1) p.Read(ref Title);
			if (head != 0) p.Read(ref Cells, rest);
		}
	}
}
