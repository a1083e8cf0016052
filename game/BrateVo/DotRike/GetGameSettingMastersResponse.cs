/*
 * Holds the GameSettingMaster array for a game setting masters query and exposes it by field
 * index. The static constructor registers "masters" at index 0 plus a factory that creates an
 * empty response. Get and Set map only that index, and the number accessors are empty.
 * SetRepository keeps a MasterRepository and forwards it to the array if one is set.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>Gets all game setting masters.
	/// The response of [grpc_GetGameSettingMasters].</summary>
	public class GetGameSettingMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Constructors
		static GetGameSettingMastersResponse()
		{
			// Runs once before the type's first use, which makes the registration depend on the
			// class being accessed.
			TypeRepository.Register(typeof(GetGameSettingMastersResponse), new ComplexTypeInfo(typeof(GetGameSettingMastersResponse), new[] {
				new RecordFieldInfo(typeof(GameSettingMaster[]), "masters", 0),
			}, 1772494603, () => new GetGameSettingMastersResponse(), null));
		}
		/// <summary>Gets all game setting masters.
		/// The response of [grpc_GetGameSettingMasters].</summary>
		public GetGameSettingMastersResponse(GameSettingMaster[] masters = null)
		{
			Masters = masters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Null until SetRepository supplies a repository.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>[grpc_GetGameSettingMasters::masters]</summary>
		public GameSettingMaster[] Masters { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Masters;
			}
			// An index other than 0 returns null.
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
			}
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Masters = (GameSettingMaster[])value; return;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
		private MasterRepository MasterRepository => _masters;
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// If Masters is null, nothing is forwarded. An array set afterwards needs
			// SetRepository again.
			if (Masters != null) Masters.SetRepository(repository);
		}
		#endregion
	}
}
