// Stand-in for the game's server and its CDN: the data files (starting player, constants) and one in-memory player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Farm;
using Defines;

namespace GameServer
{
	static class Data
	{
		public static readonly string Dir = Path.Combine(AppContext.BaseDirectory, "data");
		static readonly JsonSerializerOptions json = new JsonSerializerOptions {
			PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
			Converters = { new JsonStringEnumConverter() }
		};
		static Dictionary<ConstantType, ResponseGetConst> consts;

		// player.json: one object per state message, keyed by its Farm type name ("MsgX[]" for a list of MsgX)
		public static Dictionary<Type, object> NewPlayerState()
		{
			Dictionary<Type, object> state = new Dictionary<Type, object>();
			foreach (KeyValuePair<string, JsonElement> e in Read("player.json")) {
				bool list = e.Key.EndsWith("[]");
				Type t = typeof(ResponseGetConst).Assembly.GetType("Farm." + e.Key.TrimEnd('[', ']'), true);
				if (list) t = typeof(List<>).MakeGenericType(t);
				state[t] = e.Value.Deserialize(t, json);
			}
			return state;
		}

		// const.json: per ConstantType name, the ResponseGetConst members that the client reads for it
		public static ResponseGetConst Const(ConstantType type)
		{
			lock (json) {
				if (consts == null) {
					consts = new Dictionary<ConstantType, ResponseGetConst>();
					foreach (KeyValuePair<string, JsonElement> e in Read("const.json")) {
						consts[Enum.Parse<ConstantType>(e.Key)] = e.Value.Deserialize<ResponseGetConst>(json);
					}
				}
			}
			return consts.TryGetValue(type, out ResponseGetConst c) ? c : null;
		}

		static Dictionary<string, JsonElement> Read(string file)
		{
			return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path.Combine(Dir, file)), json);
		}

		// copies what is set in one message onto another of the same type (null members and empty lists are left out)
		public static void Merge(object from, object to)
		{
			foreach (var p in from.GetType().GetProperties()) {
				object v = p.GetValue(from);
				if (v == null || p.GetIndexParameters().Length > 0 || (v is IList l && l.Count == 0) || (v is ValueType && v.Equals(Activator.CreateInstance(p.PropertyType)))) continue;
				if (p.CanWrite) p.SetValue(to, v);
				else if (v is IList src && p.GetValue(to) is IList dst) foreach (object o in src) dst.Add(o);
			}
		}
	}

	partial class Player
	{
		public string Id, Pass;
		public readonly Dictionary<Type, object> State = Data.NewPlayerState();
		public readonly Dictionary<int, long> Planted = new Dictionary<int, long>();

		public T Get<T>() where T : class
		{
			return State.TryGetValue(typeof(T), out object v) ? (T)v : null;
		}

		public UserIndexerMsg Indexer { get { return Get<UserIndexerMsg>(); } }
		public MsgUserStorage Storage { get { return Get<MsgUserStorage>(); } }
		public MsgUserPetHouse PetHouse { get { return Get<MsgUserPetHouse>(); } }
		public MsgUserGarden Garden { get { return Get<MsgUserGarden>(); } }
		public List<MsgBird> Birds { get { return Get<List<MsgBird>>(); } }
		public MsgUserBirdNest Nest { get { return Get<MsgUserBirdNest>(); } }
		// the nursery's mixes by machine: the seeds they give and when they are done
		public readonly Dictionary<int, (List<MsgItem> Seeds, long End)> Mixes = new Dictionary<int, (List<MsgItem>, long)>();

		// storage sets as the client reads them: pots in the barn, seeds and plant products in the silo, the rest in the warehouse
		MsgItemSetValue Stock(int cat, int type, bool create)
		{
			MsgItemSet set = cat == Category.CATEGORY_POT ? Storage.Barn : cat == Category.CATEGORY_SEED || cat == Category.CATEGORY_PLANT_PRODUCT ? Storage.Silo : Storage.Warehouse;
			MsgItemSetCategory c = set.Categories.Find(x => x.Category == cat);
			if (c == null && create) set.Categories.Add(c = new MsgItemSetCategory { Category = cat });
			MsgItemSetValue v = c?.Items.Find(x => x.Type == type);
			if (v == null && create) c.Items.Add(v = new MsgItemSetValue { Type = type });
			return v;
		}

		public long Count(int cat, int type)
		{
			switch (cat) {
				case Category.CATEGORY_GOLD: return Indexer.Gold;
				case Category.CATEGORY_DIAMOND: return Indexer.Diamond;
				case Category.CATEGORY_PET_HEART: return PetHouse.Heart;
				default: return Stock(cat, type, false)?.Amount ?? 0;
			}
		}

		// adds (or with a negative amount takes) an item as the client counts it; false when there is not enough
		public bool Add(int cat, int type, long amount)
		{
			if (amount < 0 && Count(cat, type) < -amount) return false;
			UserIndexerMsg ix = Indexer;
			switch (cat) {
				case Category.CATEGORY_GOLD: ix.Gold += amount; break;
				case Category.CATEGORY_DIAMOND: ix.Diamond += (int)amount; break;
				case Category.CATEGORY_EXP: AddExp(amount); break;
				case Category.CATEGORY_PET: PetHouse.Pets.Add(new MsgPet { Id = type, Level = 1, Status = 3 }); break;
				case Category.CATEGORY_PET_CAT: case Category.CATEGORY_PET_PENGUIN: PetHouse.PetCollection[cat == Category.CATEGORY_PET_CAT ? 0 : 1].Pets.Add(new MsgPet { Id = type, Type = cat == Category.CATEGORY_PET_CAT ? PetType.PET_CAT : PetType.PET_PENGUIN, Level = 1, Status = 3, TimeLastGrow = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), VipCustomerInviteToday = cat == Category.CATEGORY_PET_CAT ? Commands.VipInvitesDaily(type, 1) : 0 }); break;
				case Category.CATEGORY_PET_HOUSE: PetHouse.HouseStore.Add(type); break;
				case Category.CATEGORY_PET_HEART: PetHouse.Heart += (int)amount; break;
				case Category.CATEGORY_PET_BIRD: AddBird(type); break;
				default: Stock(cat, type, true).Amount += amount; break;
			}
			return true;
		}

		public bool Add(IEnumerable<MsgItem> items, int times = 1)
		{
			bool ok = true;
			if (items != null) foreach (MsgItem i in items) ok &= Add(i.Category, i.Type, i.Amount * times);
			return ok;
		}

		// a bird bought lives its life time and lays its first egg a spawning time later
		void AddBird(int id)
		{
			MsgBirdsConst c = Data.Const(ConstantType.CONSTANT_PET_BIRD)?.PetBird?.Birds.Find(b => b.BirdId == id);
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			Birds.RemoveAll(b => b.BirdId == id);
			if (c != null) Birds.Add(new MsgBird { BirdId = id, ExpireTime = now + c.LifeTime, SpawningTime = now + c.SpawningTime });
		}

		// exp counts within the level, as PropertyController does: a full bar moves to the next level
		public void AddExp(long amount)
		{
			UserIndexerMsg ix = Indexer;
			ix.Exp += amount;
			List<MsgLevelConst> levels = Data.Const(ConstantType.CONSTANT_LEVEL)?.Levels?.Items;
			while (ix.ExpNextLevel > 0 && ix.Exp >= ix.ExpNextLevel) {
				MsgLevelConst next = levels?.Find(l => l.Level == ix.Level + 1);
				if (next == null) break;
				ix.Exp -= ix.ExpNextLevel;
				ix.Level = next.Level;
				ix.ExpNextLevel = next.ExpNextLevel;
			}
		}
	}

	partial class Session
	{
		public GameServerHost Host;
		public Player Player;
	}
}
