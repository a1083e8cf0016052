//------------------------------------------------------------------------------
// コード手書き partial class
//------------------------------------------------------------------------------
namespace BrateVo.DotRike
{
	public partial class UnlockConditionExpedition
	{
		/// <summary>
		/// Expedition
		/// </summary>
		public ExpeditionMaster ExpeditionMaster { get { return this.MasterRepository.GetExpedition(this.ExpeditionMasterId); } }
	}
}
