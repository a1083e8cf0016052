using WelneLio.Inventories;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 同一性生成
	/// </summary>
	public interface IIdentityGenerator
	{
		/// <summary>
		/// Returns a new Identity on every call.
		/// </summary>
		Identity Generate();
	}

	/// <summary>
	/// 同一性生成
	/// </summary>
	public interface IIdentityGenerator<T>
	{
		T Generate();
	}
}
