/*
 * Builds an empty int-keyed Dictionary for each listed DotRike master type and hands each one to a
 * no-op overload, so that every closed dictionary type appears in compiled code; nothing is
 * stored, returned or kept alive.
 */
using System.Collections.Generic;

namespace AotDummy.MasterRepository
{
    public class AotDummy
    {
        // IL2CPPで無理やりコンパイルさせるためのもの　引数は適当で良い
        public static void Dummy()
        {
            // IL2CPP generates native code ahead of time only for generic instantiations it can
            // find in code, so constructing each closed Dictionary here makes it available at run
            // time; a new master type that needs such a dictionary needs a matching line.
            Dummy(new Dictionary<int, BrateVo.DotRike.AliasMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.BonusAbilityLotteryMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.CharacterMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.DramaMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.DungeonMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.EnemyDropItemMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.EnemyMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.ExpeditionMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.FixedFloorMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.FloorEnemyMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.FloorItemMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.FloorMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.FloorSettingMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.FloorTrapMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.GameSettingMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.GiftMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.HelpMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.ItemGuideMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.ItemMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.LanguageMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.PlayerExpMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.ProductMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.TermDefinitionMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.TipsMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.TrapMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.GalleryMaster>());
            Dummy(new Dictionary<int, BrateVo.DotRike.ShopMaster>());
        }

        /// <summary>
        /// The parameter is typed object so every dictionary above binds here with no generic
        /// method instantiation of its own; the empty body means only the construction at the call
        /// site has any effect.
        /// </summary>
        static void Dummy(object x)
        {
        }
    }
}
