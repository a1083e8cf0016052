namespace WelneLio
{
	/// <summary>
	/// 値1つまたは配列を保持する
	/// </summary>
	public readonly struct Holder<T>
	{
		public Holder(T value)
		{
			Value = value;
			Array = null;
		}

		public Holder(T[] array)
		{
			Value = default;
			Array = array;
		}

		public T Value { get; }

		/// <summary>
		/// 配列を保持しているときだけ null 以外
		/// </summary>
		public T[] Array { get; }

		public static implicit operator Holder<T>(T value) => new Holder<T>(value);
	}

	/// <summary>
	/// 省略可能な値1つまたは配列を保持する
	/// </summary>
	public readonly struct OptionalHolder<T>
	{
		public OptionalHolder(T value)
		{
			OptionalValue = value;
			OptionalArray = default;
		}

		public OptionalHolder(T[] array)
		{
			OptionalValue = default;
			OptionalArray = new OptionalArray<T>(array);
		}

		public Optional<T> OptionalValue { get; }

		public OptionalArray<T> OptionalArray { get; }

		public static implicit operator OptionalHolder<T>(T value) => new OptionalHolder<T>(value);
	}
}
