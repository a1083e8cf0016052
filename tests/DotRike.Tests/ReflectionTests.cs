using System;
using GeneratedCommon.Reflection;
using Xunit;

namespace DotRike.Tests
{
	public class ReflectionTests
	{
		class Unregistered { }

		[Fact]
		public void TypeRepositoryRegistersGetsAndFinds()
		{
			var info = (ComplexTypeInfo)TypeRepository.Get(typeof(Sample));
			Assert.Same(info, TypeRepository.Find("Sample"));
			Assert.Equal(unchecked((int)3362626663u), info.HashCode);
			Assert.Equal(5, info.GetField("at").Index);
			Assert.Equal(5, info.GetField(new ArraySegment<byte>(System.Text.Encoding.UTF8.GetBytes("xat"), 1, 2)).Index);
			Assert.Null(info.GetField("nothing").Key);
			Assert.Equal(typeof(int?[]), TypeRepository.Get(typeof(int?[])).Type);
			Assert.Same(TypeRepository.Get(typeof(Dog)), TypeRepository.Get(typeof(Pet)).GetType(1));
			Assert.Equal(Kind.Large, ((EnumTypeInfo)TypeRepository.Get(typeof(Kind))).GetValue(2));
			// Unknown types.
			Assert.Throws<ArgumentException>(() => TypeRepository.Get(typeof(Unregistered)));
			Assert.Null(TypeRepository.Find("NoSuchTypeAnywhere"));
		}

		[Fact]
		public void DeepCloneCopiesRecordsArraysAndChildren()
		{
			var src = new Sample { Id = 3, Name = "n", Score = null, Kind = Kind.Small, Values = new[] { 1.0, 2.0 }, Pet = new Dog { Name = "d", Age = 2 } };
			var copy = src.DeepClone();
			Assert.NotSame(src, copy);
			Assert.NotSame(src.Values, copy.Values);
			Assert.Equal(src.Values, copy.Values);
			var dog = Assert.IsType<Dog>(copy.Pet);
			Assert.NotSame(src.Pet, dog);
			Assert.Equal((3, "n", (int?)null, Kind.Small, "d", 2), (copy.Id, copy.Name, copy.Score, copy.Kind, dog.Name, dog.Age));
			// A jagged array gets a new array of arrays.
			Assert.Equal(new[] { new[] { 1, 2 } }, new[] { new[] { 1, 2 } }.DeepClone());
		}
	}
}
