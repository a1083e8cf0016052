/*
 * Decides whether a dungeon result type is a normal ending: game clear, game over or one of the
 * three escape types; any other value gives false.
 */
namespace BrateVo.DotRike
{
    public static class DungeonResultTypeExtensions
    {
        public static bool IsNormalResult(this DungeonResultType type) => type == DungeonResultType.GameClear 
            || type == DungeonResultType.GameOver
            || type == DungeonResultType.EscapeWithAllItems
            || type == DungeonResultType.EscapeWithOnlyEquipments
            || type == DungeonResultType.EscapeWithOnlyWeaponAndShield;
    }
}
