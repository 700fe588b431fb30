// Stand-in for the game's server: storage upgrades, item exchanges and the quick-buy list (data/shop.json).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Farm;

namespace GameServer
{
	static partial class Commands
	{
		static readonly ResponseQuickBuyConst quickBuy = JsonSerializer.Deserialize<ResponseQuickBuyConst>(File.ReadAllText(Path.Combine(Data.Dir, "shop.json")),
			new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });

		static void QuickBuyList(Session s, SendInvitationMail q, ResponseQuickBuyConst a)
		{
			a.PriceList.AddRange(quickBuy.PriceList);
		}

		// the next level of a storage for the items its constants ask (entry level of the list: levels count from 1)
		static void StorageUpgrade(Session s, RequestStorageUpgrade q, ResponseStorageUpgrade a)
		{
			ResponseGetConst c = Data.Const(ConstantType.CONSTANT_STORAGE);
			MsgUserStorage st = s.Player.Storage;
			int level = q.StorageType == StorageType.STORAGE_SILO ? st.SiloLevel : q.StorageType == StorageType.STORAGE_WAREHOUSE ? st.WarehouseLevel : st.BarnLevel;
			List<MsgStorageConst> levels = q.StorageType == StorageType.STORAGE_SILO ? c?.Storage?.Items : q.StorageType == StorageType.STORAGE_WAREHOUSE ? c?.StorageWarehouse?.Items : c?.StorageBarn?.Items;
			if (levels == null || level >= levels.Count) {
				a.Result = ResponseCode.ERROR_INVALID_LEVEL;
				return;
			}
			foreach (MsgItem i in levels[level].NeedItems) {
				if (s.Player.Count(i.Category, i.Type) < i.Amount) {
					a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
					return;
				}
			}
			s.Player.Add(levels[level].NeedItems, -1);
			if (q.StorageType == StorageType.STORAGE_SILO) st.SiloLevel++;
			else if (q.StorageType == StorageType.STORAGE_WAREHOUSE) st.WarehouseLevel++;
			else st.BarnLevel++;
			a.LevelTo = level + 1;
		}

		// the items of an exchange's source given up for those of its destination
		static void ExchangeItem(Session s, RequestExchangeItem q, ResponseExchangeItem a)
		{
			MsgExchangeConst x = Data.Const(ConstantType.CONSTANT_EXCHANGE_ITEMS)?.ExchangeConstList?.ExchangeConst.Find(e => e.Id == q.Id);
			if (x == null) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
			} else if (x.ItemsSource.Exists(i => s.Player.Count(i.Category, i.Type) < i.Amount)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				s.Player.Add(x.ItemsSource, -1);
				s.Player.Add(x.ItemsDest);
			}
		}
	}
}
