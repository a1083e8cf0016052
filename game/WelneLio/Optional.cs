namespace WelneLio
{
	/// <summary>
	/// 値があるかどうかを持つ値 (default は値なし)
	/// </summary>
	public readonly struct Optional<T>
	{
		public Optional(T value)
		{
			HasValue = true;
			Value = value;
		}

		public bool HasValue { get; }

		public T Value { get; }

		public T GetValueOrDefault() => HasValue ? Value : default;

		public static implicit operator Optional<T>(T value) => new Optional<T>(value);
	}

	/// <summary>
	/// 値があるかどうかを持つ配列 (default は値なし)
	/// </summary>
	public readonly struct OptionalArray<T>
	{
		public OptionalArray(T[] array)
		{
			Array = array;
		}

		public bool HasValue => Array != null;

		public T[] Array { get; }
	}

	public static class Optional
	{
		/// <summary>
		/// 派生型に変換できない値は値なしになる
		/// </summary>
		public static Optional<T> Downcast<TBase, T>(Optional<TBase> x) where T : class, TBase
			=> x.HasValue && x.Value is T t ? new Optional<T>(t) : default;

		/// <summary>
		/// 派生型に変換できない要素は null になる
		/// </summary>
		public static OptionalArray<T> Downcast<TBase, T>(OptionalArray<TBase> x) where T : class, TBase
		{
			if (!x.HasValue) return default;
			var array = new T[x.Array.Length];
			for (int i = 0; i < array.Length; ++i) array[i] = x.Array[i] as T;
			return new OptionalArray<T>(array);
		}
	}
}
