using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Dependency;
using WelneLio.Randoms;
using Xunit;

namespace DotRike.Tests
{
	public class DrRulesTests
	{
		// A random that answers the given fractions of its range in turn: Next(max) gives floor(f * max).
		class Fixed(params double[] f) : RandomBase
		{
			int _i;
			public override uint NextUInt() => (uint)(f[_i++ % f.Length] * 4294967296.0);
		}

		static readonly Task<MasterRepository> Masters = DrMasterTests.Bundled();

		[Fact]
		public async Task BonusAbilityDraws()
		{
			var m = await Masters;
			var sword = m.GetItem(1);
			// The rank bonus is drawn first (of 100), then the ability (of 10000) from the rank's table.
			Assert.Equal((1, AbilityType.BeastKiller), Of(m.LotteryAbility(new[] { new BonusAbilityRankLotteryItem(0, 100) }, sword, new Fixed(0, 0.7))));
			Assert.Equal((2, AbilityType.SlimeKiller), Of(m.LotteryAbility(new[] { new BonusAbilityRankLotteryItem(5, 100) }, sword, new Fixed(0, 0.7)))); // capped at the top rank
			Assert.Null(m.LotteryAbility(new BonusAbilityRankLotteryItem[0], m.GetItem(2), new Fixed(0))); // bread: no lottery
			// A redraw skips the same ability unless its value is higher.
			Assert.Equal((1, AbilityType.BeastKiller), Of(m.RedrawAbility(1, new Ability(AbilityType.SlimeKiller, 1), sword, new Fixed(0.1, 0.1, 0.9))));
			Assert.Equal((2, AbilityType.SlimeKiller), Of(m.RedrawAbility(2, new Ability(AbilityType.SlimeKiller, 1), sword, new Fixed(0))));
			// Nothing in the rank's table but the same ability at no higher value: no redraw, not a hang.
			Assert.Null(await Task.Run(() => m.RedrawAbility(2, new Ability(AbilityType.SlimeKiller, 2), sword, new Fixed(0))).WaitAsync(TimeSpan.FromSeconds(5)));
			// A dungeon picks the rank table by floor: floor 1 adds 0, floors 2..3 add 1, deeper has none.
			var dungeon = m.GetDungeon(1);
			Assert.Equal(1, dungeon.LotteryAbility(sword, 1, new Fixed(0)).CorrectedRank);
			Assert.Equal(2, dungeon.LotteryAbility(sword, 3, new Fixed(0)).CorrectedRank);
			Assert.Null(dungeon.LotteryAbility(sword, 4, new Fixed(0)));
			Assert.Null(m.GetDungeon(2).LotteryAbility(sword, 1, new Fixed(0)));
			Assert.Equal(2, m.GetExpedition(1).LotteryAbility(sword, new Fixed(0)).CorrectedRank);
		}

		static (int, AbilityType) Of(BonusAbility b) => (b.CorrectedRank, b.Ability.Id);

		[Fact]
		public void ChooseWithProbabilityFollowsTheWeights()
		{
			int[] w = { 2, 3, 5 };
			Assert.Equal(new[] { 0, 0, 1, 1, 2 }, new[] { 0, 0.19, 0.21, 0.45, 0.99 }.Select(f => GameUtils.ChooseWithProbability(w, new Fixed(f))));
			Assert.Equal(1, GameUtils.ChooseWithProbability(new[] { 0, 5 }, new Fixed(0)));
		}

		[Fact]
		public async Task ItemValueNamesAndSellingPrice()
		{
			var m = await Masters;
			ItemMaster sword = m.GetItem(1), bread = m.GetItem(2), arrow = m.GetItem(3), gold = new ItemMaster(type: ItemCategoryType.Gold, name: "Gold");
			Assert.Equal(new[] { 1, 3, 5 }, new[] { 0, 0.5, 0.99 }.Select(f => sword.CalcItemValue(3, new Fixed(f)))); // -2..+2 around the additional value
			Assert.Equal(6, arrow.CalcItemValue(0, new Fixed(0.99))); // up to MaxUsageCount
			Assert.Equal(4, bread.CalcItemValue(4, new Fixed(0.99)));
			Assert.Equal(new[] { "Short sword +2", "Short sword", "Short sword -1", "Arrow(5)", "Bread", "1,234G" },
				new[] { sword.GetDisplayName(2), sword.GetDisplayName(0), sword.GetDisplayName(-1), arrow.GetDisplayName(5), bread.GetDisplayName(9), gold.GetDisplayName(1234) });
			Assert.Equal("<color=red>Short sword +1</color>", sword.GetDisplayNameWithColor(1, "red"));
			Assert.Equal("Bread", bread.GetDisplayNameWithColor(1, null));
			Assert.Equal(new[] { 130, 70, 0, 10, 55 }, new[] { sword.GetSellingPrice(3), sword.GetSellingPrice(-3), sword.GetSellingPrice(-15), bread.GetSellingPrice(7), gold.GetSellingPrice(55) });
		}

		[Fact]
		public void KillerAndProtectorAbilitiesAndResults()
		{
			Assert.Equal(AbilityType.SlimeKiller, Ability.GetEnemyKillerAbilityType(EnemyType.Slime));
			Assert.Equal(AbilityType.DevilProtector, Ability.GetEnemyProtectorAbilityType(EnemyType.Devil));
			Assert.Null(Ability.GetEnemyKillerAbilityType(EnemyType.None));
			Assert.Null(Ability.GetEnemyProtectorAbilityType(EnemyType.None));
			Assert.Equal(new[] { true, true, false, false, true }, new[] { DungeonResultType.GameClear, DungeonResultType.GameOver, DungeonResultType.GiveUp, DungeonResultType.GiveUpInPuzzle, DungeonResultType.EscapeWithOnlyEquipments }.Select(x => x.IsNormalResult()));
		}

		[Fact]
		public async Task ItemComparerPutsEquippedItemsFirst()
		{
			var m = await Masters;
			var items = new[] { new Item(1, 2), new Item(2, 1), new Item(3, 4), new Item(4, 1), new Item(5, 3) }.Select(x => { x.SetRepository(m); return x; }).ToList();
			items.Sort(new ItemComparer(new[] { 4 }));
			// The equipped sword first; then by category (the hat has no rank of its own and sorts with weapons, by name).
			Assert.Equal(new[] { 4, 3, 2, 5, 1 }, items.Select(x => x.Id));
			items.Sort(new ItemComparer(null));
			Assert.Equal(new[] { 4, 1, 1, 3, 2 }, items.Select(x => x.ItemMasterId));
		}

		[Fact]
		public async Task PlayerExpGivesRequiredExpAndLevel()
		{
			var m = await Masters;
			// The top level that has a row needs its Exp (it read int.MaxValue before the mend).
			Assert.Equal(new[] { int.MaxValue, 0, 10, 30, int.MaxValue }, Enumerable.Range(0, 5).Select(l => m.PlayerExps.GetRequiredExp(l)));
			var player = new PlayerInterruptionData(exp: 15);
			player.SetRepository(m);
			Assert.Equal(2, player.Level);
		}

		[Fact]
		public async Task ShopPricesProductsAndUnlocks()
		{
			var m = await Masters;
			Assert.Equal(new[] { "Gold20", "Gold500", "Medal5" }, m.Shops.Select(s => s.GetPrice().Discriminator.ToString() + s.GetPrice().Value));
			Assert.Equal(new int?[] { null, 1, 3 }, m.Shops.Select(s => s.GetProductMaster()?.Id));
			Assert.Equal(2, m.GetCharacter(2).UnlockCondition.GetUnlockingForProductMaster().Id);
			Assert.Null(m.GetDungeon(2).UnlockCondition.GetUnlockingForProductMaster()); // unlocked by a dungeon, not paid
			Assert.Null(((UnlockCondition)null).GetUnlockingForProductMaster());
		}

		[Fact]
		public void FontSizesAndItemCategories()
		{
			var f = new FontSizeSetting(20, 24, 28, 32);
			Assert.Equal(new[] { 20, 24, 28, 32 }, new[] { FontSizeType.Small, FontSizeType.Normal, FontSizeType.Large, FontSizeType.ExtraLarge }.Select(f.GetFontSize));
			Assert.Equal(new[] { true, true, false }, new[] { ItemCategoryType.Weapon, ItemCategoryType.Accessory, ItemCategoryType.Food }.Select(x => x.CanEquip()));
			Assert.Equal(new[] { SealType.Food, SealType.Weapon, SealType.None }, new[] { ItemCategoryType.Food, ItemCategoryType.Weapon, ItemCategoryType.Arrow }.Select(x => x.ToSealType()));
		}
	}
}
