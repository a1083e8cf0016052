/*
 * Pairs a value with its probability, which only this assembly can reassign.
 */
namespace WelneLio
{
	/// <summary>
	/// 確率と値のペアを表します
	/// </summary>
	public class ProbabilityItem<T> : IProbabilityItem<T>
	{
		public double Probability { get; internal set; }

		public T Item { get; }

		public ProbabilityItem(double p, T x)
		{
			Probability = p;
			Item = x;
		}
	}
}
