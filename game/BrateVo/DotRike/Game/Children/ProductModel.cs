/*
 * Buys or grants shop products. BuyItem first charges gold or medals through Payment, and only if
 * that succeeds does it call the private Purchase. Purchase unlocks a character, dungeon or
 * expedition, or records a shop item and adds it to the baggage. The public Purchase by ID grants
 * a product with no payment step at all.
 */
using UnityEngine;
using GeneratedCommon;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	public class ProductModel : ChildModelBase
	{
		#region 依存プロパティ

		private MasterRepository Masters => Parent.Masters;

		private SyncRepository Repository => Parent.Repository;

		#endregion

		/// <summary>所有 ゴールド</summary>
		public INotifyItemChangedItem<int> Gold => Repository.Gold;

		/// <summary>所有 メダル</summary>
		public INotifyItemChangedItem<int> Medal => Parent.ItemModel.Medal;

		// ショップアイテム購入
		public void Purchase(int productMasterId)
		{
			var master = Parent.Masters.GetProduct(productMasterId);
			Purchase(master);
		}

		/// <summary>アイテム購入（支払い + 処理）</summary>
		/// <returns>アイテム購入に成功したか</returns>
		public bool BuyItem(ProductMaster master)
		{
			// 支払えなかった場合は失敗
			if (master.Price == null) return false;
			// A null price fails before Payment is reached, so a product without a price can never
			// be bought through this method.
			if (!Payment(master.Price)) return false;
			// 支払いが成功したら処理を行う
			Purchase(master);
			return true;
		}

		// 支払処理
		internal bool Payment(Price price)
		{
			// Null fails here; past this point, any price whose type is not Gold is cast and
			// charged as a medal price.
			if (price == null) return false;

			// タイプによって支払い方法を決める
			if (price.Discriminator == PriceType.Gold) return PurchaseWithGold((PriceGold)price);
			else return PurchaseWithMedal((PriceMedal)price);
		}

		// ゴールドで支払い
		private bool PurchaseWithGold(PriceGold price)
		{
			// ゴールドが十分なければ失敗
			if (Parent.ItemModel.Gold.Item < price.Value) return false;

			// ゴールドから差し引く
			Parent.ItemModel.AddGold(-price.Value);

			// Paying the exact balance succeeds: 100 gold against a price of 100 leaves 0, while
			// 99 gold fails before anything is deducted.
			return true;
		}

		// メダルで支払い
		private bool PurchaseWithMedal(PriceMedal price)
		{
			// メダルが十分なければ失敗
			if (Parent.ItemModel.Medal.Item < price.Value) return false;

			// メダルから差し引く
			Parent.ItemModel.AddMedal(-price.Value);

			return true;
		}

		// 購入処理
		private void Purchase(ProductMaster master)
		{
			// 種類により処理を分ける
			if(master.CharacterMaster != null)
			{
				// キャラ解放
				Parent.CharacterModel.UnlockCharacter(master.CharacterMaster.Id);
			}
			else if (master.DungeonMaster != null)
			{
				// ダンジョン解放
				Parent.DungeonModel.UnlockDungeon(master.DungeonMaster.Id);
			}
			else if (master.ExpeditionMaster != null)
			{
				// 遠征解放
				Parent.ExpeditionModel.UnlockExpedition(master.ExpeditionMaster.Id);
			}
			else if (master.ShopMaster != null)
			{
				//ショップアイテム購入処理
				Parent.ShopModel.AddPurchasedShopMasterId(master.ShopMaster.Id);
				//アイテムを所持品に追加
				Parent.ItemModel.AddBaggageItems(new RewardItem[] { master.ShopMaster.Item });
			}
		}
	}
}
