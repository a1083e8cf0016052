using System;

namespace WelneLio
{
	/// <summary>
	/// 一周 256 段の正弦表 (float)
	/// </summary>
	public static class SinCosTableF
	{
		/// <summary>
		/// 一周を 256 に分けた角度
		/// </summary>
		public readonly struct Angle
		{
			public Angle(byte value)
			{
				Value = value;
			}

			public byte Value { get; }
		}

		static readonly float[] _sin = CreateTable();

		static float[] CreateTable()
		{
			var table = new float[256];
			for (var i = 0; i < table.Length; i++)
				table[i] = (float)Math.Sin(i * Math.PI / 128);
			return table;
		}

		/// <summary>
		/// 表から正弦と余弦を引きます。余弦は 1/4 周 (64 段) 先の正弦です。
		/// </summary>
		public static void SinCos(Angle angle, out float sin, out float cos)
		{
			sin = _sin[angle.Value];
			cos = _sin[(byte)(angle.Value + 64)];
		}

		/// <summary>
		/// Math.Atan2 と同じ引数順 (y, x) で、[-π, π] のラジアンを返します。
		/// </summary>
		public static float Atan2(float y, float x)
			=> MathF.Atan2(y, x);
	}
}
