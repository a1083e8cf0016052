/*
 * Defines two independent enums: SkillType, which gives every item, trap, enemy and crystal skill
 * an explicit numeric code, and StatusType, a bit-flag set of status conditions. Many names appear
 * in both, but their values are unrelated: SkillType.DeepSleep is 1300 while StatusType.DeepSleep
 * is 4. Converting between them therefore needs an explicit mapping, since a cast yields the wrong
 * member. System is imported for the Flags attribute on StatusType.
 */
using System;
using BrateVo.Drama;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Each code's thousands digit matches its region's category and its hundreds digit matches the
    /// subgroup. For example, 1100 to 1107 are recovery items and 5200 to 5218 are crystal attacks.
    /// Every value is written explicitly, so reordering members keeps their numbers, and a new
    /// member needs a code not already used.
    /// </summary>
    public enum SkillType
    {
        /// <summary>
        /// Zero is the default of any uninitialized SkillType field, so an unset skill reads as
        /// None.
        /// </summary>
        None = 0,

        #region 回復アイテム
        CureHp = 1100,
        Bread = 1101,
        MoldyBread = 1102,
        RecoverPower = 1103,
        RecoverPersistentPoison = 1104,
        Elixir = 1105,
        CureHpAndHunger = 1106,
        SimpleCureHp = 1107,
        #endregion 回復アイテム

        #region 攻撃アイテム
        /// <summary>
        /// 1202 is not assigned, so Thrust is 1203 and FrontLineDamage is followed by a gap.
        /// </summary>
        SimpleDamage = 1200,
        FrontLineDamage = 1201,
        Thrust = 1203,
        IceRod = 1204,
        LongRangeIceAttack = 1205,
        #endregion 攻撃アイテム

        #region 状態ステータスアイテム
        DeepSleep = 1300,
        Confusion = 1301,
        Eyewash = 1302,
        OffenseUp = 1303,
        DefenseUp = 1304,
        DoubleSpeed = 1305,
        Blind = 1306,
        HalfSpeed = 1307,
        Invincible = 1308,
        PersistentPoison = 1309,
        Stealth = 1310,
        PromiseCrystalDrop = 1311,
        Shadowbind = 1312,
        DirectAttackReflection = 1313,
        Awakening = 1314,
        TimeBomb = 1315,
        Adversity = 1316,
        EnemyCaptureSuccessRateUp = 1317,
        EnemyCaptureSuccessPromise = 1318,
        #endregion 状態ステータスアイテム

        #region なげもの・場所指定の強制移動アイテム
        Warp = 1400,
        SwapLoc = 1401,
        DowngradeEquippedWeapon = 1402,
        DowngradeEquippedShield = 1403,
        DecreaseSatiety = 1404,
        MoveNextFloor = 1405,
        DowngradeEquippedWeaponOrShield = 1406,
        Seal = 1407,
        #endregion なげもの・場所指定の強制移動アイテム

        #region 部屋内全体アイテム
        /// <summary>
        /// This is the only member in the 2200 block.
        /// </summary>
        DamageInRoom = 2200,
        #endregion 部屋内全体アイテム

        #region 効果が制御しにくいアイテム効果
        /// <summary>
        /// 2401, 2412 and 2417 are not assigned in this block.
        /// </summary>
        IdentifyItem = 2400,
        EnemyTransformation = 2402,
        DisplayMinimap = 2403,
        UpgradeEquippedWeapon = 2404,
        UpgradeEquippedSheild = 2405,
        RevealFloorItemAll = 2406,
        RevealFloorEnemyAll = 2407,
        EnemyDivision = 2408,
        MaxHpUp = 2409,
        MaxPowerUp = 2410,
        MaxSatietyUp = 2411,
        LevelUp = 2413,
        EscapeDungeon = 2414,
        AutoEscapeDungeon = 2415,
        RemoveCurse = 2416,
        Revive = 2418,
        SwapHp = 2419,
        HalveHp = 2420,
        DeepSleepInRoom = 2421,
        ForgetMinimapAndIncreaseSatiety = 2422,
        RouletteEnemyTransformation = 2423,
        RepairEquipment = 2424,
        BlindnessInRoom = 2425,
        FireOrDoubleSpeed = 2426,
        RandomPotion = 2427,
        #endregion 効果が制御しにくいアイテム効果

        #region トラップ
        /// <summary>
        /// Trap codes use two hundreds groups: 3200 for the arrow and 3400 to 3406 for the rest.
        /// </summary>
        TrapArrow = 3200,
        SummonEnemyAround = 3400,
        Blast = 3401,
        Alert = 3402,
        DecayBread = 3403,
        Trip = 3404,
        RemoveEquipment = 3405,
        TrapCurse = 3406,
        #endregion トラップ

        #region 敵専用スキル
        /// <summary>
        /// Enemy skills span 4100 to 4416 across four hundreds groups. 4201 and 4405 are left
        /// unassigned.
        /// </summary>
        HealEnemy = 4100,
        FireBreath = 4200,
        BossSkillAttack = 4202,
        BossDragonBeam = 4203,
        BabyDragonFireBreath = 4204,
        BlockerAttack = 4205,
        ShamanAttack = 4206,
        SideEffectCurseEquipment = 4207,
        ReflectorIceAttack = 4208,
        BreadPursuerLongDistanceAttack = 4209,
        SideEffectPoison = 4210,
        PinkQueenSlime = 4300,
        Mimic = 4400,
        StealGold = 4401,
        StealItem = 4402,
        SwordSlimeFusion = 4403,
        DowngradeShieldAttack = 4404,
        AdditionalDowngradeShieldAttack = 4406,
        AdditionalPersistentPoison = 4407,
        RaccoonTransformation = 4408,
        LevelDown = 4409,
        AdditionalCurseEquipment = 4410,
        AdditionalDowngradeEquippedWeaponOrShield = 4411,
        BreadPursuerDispelStatus = 4412,
        KingSlimeSkill = 4413,
        MotherSlimeSkill = 4414,
        AttributeChange = 4415,
        ChargePower = 4416,
        #endregion

        #region Crystal スキル
        #region キャラ/敵への回復
        /// <summary>
        /// Crystal skills follow the same scheme in the 5000 range, with the hundreds digit giving
        /// the nested subgroup (1 for healing, 2 for attacks, 3 for whole-room effects, 4 for item
        /// and footing effects).
        /// </summary>
        CrystalHeal = 5100,
        CrystalHealAndCurePoison = 5101,
        CrystalSatisfiedAndElixir = 5102,
        CrystalHealHpAndSatiety = 5103,
        CrystalHealAndWarp = 5104,
        CrystalHealHpAndElixir = 5105,
        CrystalHealHpAndMaxHpUp = 5106,
        #endregion キャラ/敵への回復

        #region キャラ/敵への 武器攻撃
        CrystalAttackFront1 = 5200,
        CrystalAttackFront3 = 5201,
        CrystalSuccessiveAttack = 5202,
        CrystalAttackAndWarp = 5203,
        CrystalDestruct = 5204,
        CrystalDestructAndHalfSpeed = 5205,
        CrystalShoot3 = 5206,
        CrystalThroughShoot3 = 5207,
        CrystalAttackFrontForCriticalHit = 5208,
        CrystalAttackFront = 5209,
        CrystalFireballThrough = 5210,
        CrystalFireballFront3 = 5211,
        CrystalThrust = 5212,
        CrystalIceFront = 5213,
        CrystalPercentageDamageInFloor = 5214,
        CrystalAttackFront3AndItemDropProbabilityBonus = 5215,
        CrystalAttackAndHalfSpeed = 5216,
        CrystalAroundDamage = 5217,
        CrystalLightningRange = 5218,
        #endregion キャラ/敵への 武器攻撃

        #region 部屋にいる全キャラ/敵への効果
        CrystalConfusionInRoom = 5300,
        CrystalHalfSpeedInRoom = 5301,
        CrystalPersistentPoisonInRoom = 5302,
        CrystalDeepSleepInRoom = 5303,
        CrystalShadowbindInRoom = 5304,
        CrystalDirectAttackReflection = 5305,
        #endregion 部屋にいる全キャラ/敵への効果

        #region キャラ/敵の所持アイテム・足元への効果
        CrystalStealItemAndWarp = 5400,
        CrystalWarpStairsRoom = 5401,
        CrystalEnemyTransformationInRoom = 5402,
        CrystalEnemyTransformationToTargetInRoom = 5403,
        CrystalRedrawBonusAbility = 5404,
        CrystalNoEffectDowngradeEquippedShield = 5405,
        CrystalAttackAndStealItemAndWarp = 5406,
        CrystalIncreaseUsageCountForWand = 5407,
        CrystalStealth = 5408,
        CrystalSpark = 5409,
        CrystalBreakTrap = 5410,
        CrystalExpBonus = 5411,
        #endregion キャラ/敵の所持アイテム・足元への効果
        #endregion Crystal スキル
        /// <summary>
        /// SelfDestruction sits outside every region, in a 6400 slot of its own.
        /// </summary>
        SelfDestruction = 6400,
    }

    /// <summary>
    /// The Flags attribute lets several conditions be combined with bitwise OR. For example, Sleep
    /// | Confusion is 8 | 256 = 264. Each member occupies its own bit.
    /// </summary>
    [Enumerable(EnumerableAccess.Public)]
    [Flags]
    public enum StatusType
    {
        /// <summary>
        /// None is bit 0 (value 1), not zero. A value of 0 therefore holds no flags, not even None,
        /// and testing for None checks bit 0 like any other flag.
        /// </summary>
        None = 1,
        LightSleep = 1 << 1,
        DeepSleep = 1 << 2,
        Sleep = 1 << 3,
        Blindness = 1 << 4,
        /// <summary>
        /// Bit 5 (value 32) is not assigned, so Eyewash follows Blindness at 1 &lt;&lt; 6.
        /// </summary>
        Eyewash = 1 << 6,
        RevealEnemy = 1 << 7,
        Confusion = 1 << 8,
        OffenseUp = 1 << 9,
        DefenseUp = 1 << 10,
        DoubleSpeed = 1 << 11,
        HalfSpeed = 1 << 12,
        Seal = 1 << 13,
        Invincible = 1 << 14,
        PersistentPoison = 1 << 15,
        Stealth = 1 << 16,
        PromiseCrystalDrop = 1 << 17,
        ItemDropProbabilityBonus = 1 << 18,
        ExpBonus = 1 << 19,
        Shadowbind = 1 << 20,
        DirectAttackReflection = 1 << 21,
        Awakening = 1 << 22,
        TimeBomb = 1 << 23,
        Adversity = 1 << 24,
        EnemyCaptureSuccessRateUp = 1 << 25,
        EnemyCaptureSuccessPromise = 1 << 26,
        EnemyAttributeChangeCountdown = 1 << 27,
        /// <summary>
        /// 1 &lt;&lt; 28 is the highest bit used, which still fits in the enum's int base type.
        /// </summary>
        PowerCharged = 1 << 28,
    }
}
