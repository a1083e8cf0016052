namespace BrateVo.DotRike
{
	/// <summary>
	/// 起動時に使う API (InitApi) の印。
	/// </summary>
	public interface IInitApi
	{
	}
}
