using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Inventories.Perf
{
    public static class InventoryItemChangedActionPse
    {
        public static void Write(this ref Formatter f, ref InventoryItemChangedAction x, Indexes i = default(Indexes)) => new InventoryItemChangedActionExtensions.Shapes().Write(ref f, ref x, i);
        public static void Write(this ref Formatter f, ref InventoryItemChangedAction[] x, Indexes i = default(Indexes)) => f.WriteArray<InventoryItemChangedAction, InventoryItemChangedActionExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref InventoryItemChangedAction? x, Indexes i = default(Indexes)) => f.WriteNullable<InventoryItemChangedAction, InventoryItemChangedActionExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref InventoryItemChangedAction?[] x, Indexes i = default(Indexes)) => f.WriteNullableArray<InventoryItemChangedAction, InventoryItemChangedActionExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref InventoryItemChangedAction x, Indexes i = default(Indexes)) => new InventoryItemChangedActionExtensions.Shapes().Read(ref p, ref x, i);
        public static bool Read(this ref Parser p, ref InventoryItemChangedAction[] x, Indexes i = default(Indexes)) => p.ReadArray<InventoryItemChangedAction, InventoryItemChangedActionExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref InventoryItemChangedAction? x, Indexes i = default(Indexes)) => p.ReadNullable<InventoryItemChangedAction, InventoryItemChangedActionExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref InventoryItemChangedAction?[] x, Indexes i = default(Indexes)) => p.ReadNullableArray<InventoryItemChangedAction, InventoryItemChangedActionExtensions.Shapes>(ref x, i);
    }
}
