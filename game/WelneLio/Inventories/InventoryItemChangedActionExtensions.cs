/*
 * Reads and writes InventoryItemChangedAction as a plain int through Shapes. CreateInstance
 * returns the enum's default value.
 */
using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Inventories
{
	public static partial class InventoryItemChangedActionExtensions
	{
		public struct Shapes : SActivator<InventoryItemChangedAction>, SRead<InventoryItemChangedAction>, SWrite<InventoryItemChangedAction> {
			public InventoryItemChangedAction CreateInstance(int discriminator) => default;
			public void Write(ref Formatter f, ref InventoryItemChangedAction x, Indexes i = default) => f.Write((int)x);
			/// <summary>
			/// Assigns the cast value even when the read fails, and accepts any int.
			/// </summary>
			public bool Read(ref Parser p, ref InventoryItemChangedAction x, Indexes i = default) { var ok = p.Read(out int u); x = (InventoryItemChangedAction)u; return ok; }
		}
	}
}
