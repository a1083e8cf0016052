namespace BrateVo.DotRike
{
	/// <summary>
	/// パッシブスキルの効果の種類。 0 の `None` は「そのパッシブスキルは設定されていない」という特殊な意味で使われます。
	/// </summary>
	public enum AbilityType
	{
		/// <summary>
		/// 未設定
		/// </summary>
		None = 0,
		/// <summary>
		/// 獣キラー。与える獣へのダメージが 50% UP する
		/// </summary>
		BeastKiller = 1000,
		/// <summary>
		/// 機械キラー。与える機械へのダメージが 50% UP する
		/// </summary>
		InorganicKiller = 1001,
		/// <summary>
		/// 亜人キラー。与える亜人へのダメージが 50% UP する
		/// </summary>
		DemiHumanKiller = 1002,
		/// <summary>
		/// ドラゴンキラー。与えるドラゴンへのダメージが 50% UP する
		/// </summary>
		DragonKiller = 1003,
		/// <summary>
		/// スライムキラー。与えるスライムへのダメージが 50% UP する
		/// </summary>
		SlimeKiller = 1004,
		/// <summary>
		/// 植物キラー。与える植物へのダメージが 50% UP する
		/// </summary>
		PlantKiller = 1005,
		/// <summary>
		/// 魔王キラー。与える魔族へのダメージが 50% UP する
		/// </summary>
		DevilKiller = 1006,
		/// <summary>
		/// 獣プロテクター。受ける獣からのダメージが 50% 軽減する
		/// </summary>
		BeastProtector = 1007,
		/// <summary>
		/// 機械プロテクター。受ける機械からのダメージが 50% 軽減する
		/// </summary>
		InorganicProtector = 1008,
		/// <summary>
		/// 亜人プロテクター。受ける亜人からのダメージが 50% 軽減する
		/// </summary>
		DemiHumanProtector = 1009,
		/// <summary>
		/// ドラゴンプロテクター。受けるドラゴンからのダメージが 50% 軽減する
		/// </summary>
		DragonProtector = 1010,
		/// <summary>
		/// スライムプロテクター。受けるスライムからのダメージが 50% 軽減する
		/// </summary>
		SlimeProtector = 1011,
		/// <summary>
		/// 植物プロテクター。受ける植物からのダメージが 50% 軽減する
		/// </summary>
		PlantProtector = 1012,
		/// <summary>
		/// 魔王プロテクター。受ける魔族からのダメージが 50% 軽減する
		/// </summary>
		DevilProtector = 1013,
		/// <summary>
		/// 火炎ダメージ軽減。炎属性のダメージが 50% 軽減する
		/// </summary>
		FireReduction = 2000,
		/// <summary>
		/// 防御力 UP。防御力依存のダメージを受けた場合に 1.1 倍の防御力として計算する
		/// </summary>
		DefenseUp = 2001,
		/// <summary>
		/// 爆発ダメージ軽減。爆発属性のダメージが 50% 軽減する
		/// </summary>
		BlastReduction = 2002,
		/// <summary>
		/// 攻撃力 UP。攻撃力依存のダメージを与えた場合に 1.1 倍の攻撃力として計算する
		/// </summary>
		OffenseUp = 2003,
		/// <summary>
		/// 雷ダメージ軽減。雷属性のダメージが 50% 軽減する
		/// </summary>
		ThunderReduction = 2004,
		/// <summary>
		/// 氷結ダメージ軽減。氷結属性のダメージが 50% 軽減する
		/// </summary>
		IceReduction = 2005,
		/// <summary>
		/// 闇無効。暗闇を受けない
		/// </summary>
		NoEffectStatusBlindness = 3000,
		/// <summary>
		/// 爆睡無効。爆睡を受けない
		/// </summary>
		NoEffectStatusDeepSleep = 3001,
		/// <summary>
		/// 混乱無効。混乱を受けない
		/// </summary>
		NoEffectStatusConfusion = 3002,
		/// <summary>
		/// 加速無効。加速を受けない
		/// </summary>
		NoEffectStatusDoubleSpeed = 3003,
		/// <summary>
		/// 疾動無効。疾動を受けない
		/// </summary>
		NoEffectStatusHalfSpeed = 3004,
		/// <summary>
		/// 影縫無効。影縫を受けない
		/// </summary>
		NoEffectStatusShadowbind = 3005,
		/// <summary>
		/// 時爆無効。時爆を受けない
		/// </summary>
		NoEffectStatusTimeBomb = 3006,
		/// <summary>
		/// 毒無効。毒を受けない
		/// </summary>
		NoEffectPoison = 4000,
		/// <summary>
		/// 弱化無効。装備している武器の弱体化を受けない
		/// </summary>
		NoEffectDowngradeEquippedWeapon = 4001,
		/// <summary>
		/// 盾劣化無効。装備している盾の劣化を受けない
		/// </summary>
		NoEffectDowngradeEquippedShield = 4002,
		/// <summary>
		/// とりかえっこ無効。とりかえっこを受けない
		/// </summary>
		NoEffectSwapLoc = 4003,
		/// <summary>
		/// ワープ無効。ワープを受けない
		/// </summary>
		NoEffectWarp = 4004,
		/// <summary>
		/// モンスター交換無効。モンスター交換を受けない
		/// </summary>
		NoEffectEnemyTransformation = 4005,
		/// <summary>
		/// 分裂無効。分裂しない
		/// </summary>
		NoEffectEnemyDivision = 4006,
		/// <summary>
		/// 空腹抑制。空腹度が減少しない
		/// </summary>
		MaintainSatiety = 4008,
		/// <summary>
		/// わなに落とされる無効。わなにかからない
		/// </summary>
		NoEffectTrap = 4009,
		/// <summary>
		/// 疲労・空腹速度変更無効。疲労と空腹が速く減るようになるわなの効果を受けない
		/// </summary>
		SatietySpeedChange = 4011,
		/// <summary>
		/// 経験値増加。敵からもらったときの経験値が 10% 増える
		/// </summary>
		ExpUp = 4013,
		/// <summary>
		/// 命中率上昇。命中率が 5% 上がる
		/// </summary>
		AccuracyUp = 4015,
		/// <summary>
		/// クリティカル率上昇。クリティカル率が 20% 上がる
		/// </summary>
		CriticalHitUp = 4016,
		/// <summary>
		/// 必中弓。放つ弓矢が必ず当たる
		/// </summary>
		SureHitArrow = 4017,
		/// <summary>
		/// 回避率上昇。他エンティティからの攻撃を受ける際の回避に関する力が倍になる
		/// </summary>
		EvasionUp = 4018,
		/// <summary>
		/// 封印無効。封印を受けない
		/// </summary>
		NoEffectStatusSeal = 4019,
		/// <summary>
		/// 分身無効。分身を作位おかれない
		/// </summary>
		DisallowEnemyDivision = 4020,
		/// <summary>
		/// 弓すり抜け。放った弓がモンスターに当たらずにフロア内を１ダンジョン分直進（弾かれると通常の攻撃として処理されます）
		/// </summary>
		ThroughArrow = 4021,
		/// <summary>
		/// HPが半分無効。HPが半分になるダメージを受けない
		/// </summary>
		NoEffectHalveHp = 4022,
		/// <summary>
		/// HPスワップ無効。ＨＰスワップを受けない
		/// </summary>
		NoEffectSwapHp = 4023,
		/// <summary>
		/// 通常攻撃必中状態。相手の通常攻撃が必ず当たる
		/// </summary>
		EnemyNormalAttackAlwaysHit = 4024,
		/// <summary>
		/// 割合ダメージ無効。割合ダメージを受けない
		/// </summary>
		NoEffectPercentageDamage = 4025,
		/// <summary>
		/// 剣盾劣化無効。装備している剣盾の劣化を受けない
		/// </summary>
		NoEffectDowngradeSwordAndShield = 4026,
		/// <summary>
		/// 会心難易度低下。会心難易度が 15% 低下する
		/// </summary>
		CriticalHitUpDuringAlertSatiety = 4027,
		/// <summary>
		/// 魔攻反射。魔よせ木、睡眠杖、混乱杖、火炎の壁、氷結の壁を反射する。ただし即発動であっても、魔力の分割、魔力の消失では発動しない
		/// </summary>
		MagicReflection = 4028,
		/// <summary>
		/// HP上昇。最大HPが 10% 上がる
		/// </summary>
		MaxHpUp = 4029,
		/// <summary>
		/// つまずき無効。つまずきを受けない
		/// </summary>
		NoEffectTrip = 4030,
		/// <summary>
		/// 闇の力無効。闇の力を受けない
		/// </summary>
		NoEffectCurse = 4031,
		/// <summary>
		/// おてんば。元来発生しうる状態異常がどれか１つ発生するような効果を受ける
		/// </summary>
		RandomEffect = 4032,
		/// <summary>
		/// ごちそう禁止。パンの種類でしかスキルを使用出来ない
		/// </summary>
		BreadSkillSuppression = 4033,
		/// <summary>
		/// 捕獲成功率上昇。モンスター札を使用時の捕獲成功率が 5% 上がる
		/// </summary>
		NoEffectEnemyCaptureSuccessRateUp = 4034,
	}
}
