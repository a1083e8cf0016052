namespace BrateVo.DotRike
{
    public enum StrategyType
    {
        /// <summary>
        /// Zero is the default of an unset field, so a missing strategy falls back to Normal.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 矢リーダーの攻撃パターンの一部。
        /// </summary>
        ArrowAttack = 1,
        /// <summary>
        /// 必さんのステータス異常。またゴルベアーのステータス異常性能の一部。
        /// </summary>
        Runaway = 2,
        /// <summary>
        /// Values are explicit and may be stored in data; add new strategies at the end instead of
        /// renumbering.
        /// </summary>
        MoveRandom = 3,
        RunawayDoubleSpeed = 4,
        Sleep = 5,
        /// <summary>
        /// ボマーのスクリプト制限解除攻撃。
        /// </summary>
        Blast = 6,
        Division = 7,
        /// <summary>
        /// 未使用。
        /// </summary>
        DevilOrDevilDragon = 8,
        /// <summary>
        /// イーツ専用の戦略。
        /// </summary>
        Npc = 9,
        /// <summary>
        /// アカマダラ。
        /// </summary>
        DivisionByPhysicalDamage = 10,
        /// <summary>
        /// ブロッカーの特殊移動パターンの一部。ボスブロッカーの右と左の動き。
        /// </summary>
        Blocker = 11,
        BossKnight = 12,
        /// <summary>
        /// 剣スラオリジナル。倒すと数が減る攻撃を受けたとき、動けるときに複製する。
        /// </summary>
        SwordSlimeOriginal = 13,
        /// <summary>
        /// The clone and the original are distinct strategies, so they can behave differently while
        /// sharing one kind of enemy.
        /// </summary>
        SwordSlimeClone = 14,
        /// <summary>
        /// 状態ステータス中は逃げるが状態ステータスにかからなければ通常状態に戻る移動パターン。
        /// </summary>
        NaiveRunaway = 15,
        /// <summary>
        /// 通常状態では直接攻撃してこない。
        /// </summary>
        NormalButCannotDirectAttack = 16,
        /// <summary>
        /// パンオワインの特殊移動パターン。危険なお手入れの後に狂ったパンを追わなくなる異常を利用しないと出来ない動き。
        /// </summary>
        BreadPursuer = 17,
        /// <summary>
        /// 女帝ブラックサリー。直接攻撃されてダメージを受けた際に分裂する。
        /// </summary>
        DivisionByPhysicalDamageCrown = 18,
        /// <summary>
        /// Highest value so far; the next strategy should use 20.
        /// </summary>
        AttributeChanger = 19,
    }
}
