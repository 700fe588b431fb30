/*
 * Turns the server's constant-data responses into lookup tables on UserData and on static fields
 * of other managers, and sends and handles shop purchases and storage upgrades. During first
 * loading, handle_RequestConst walks LIST_CONST through currentConstIndex. Each response is merged
 * into the tables, and when it carries the section matching the requested type, the index moves on
 * and SendRequestConst asks for the next type, until isConstantsLoaded is set. The shop tables
 * built there (dictItemShop by id, dictCategoryItemShop by category and a type/amount key) feed
 * the price getters and the getShopItem overloads used by the purchase handlers. Purchases are
 * send/handle pairs: the send side adds promotion ids from PromoShopDict and PromoIDDict, and the
 * handler deducts the spent currency, credits items and calls back whichever panel is open. The
 * getters at the end read the dictionaries the const handler fills and return null when a key is
 * missing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


public partial class UserData : MonoBehaviour
{
    /// <summary>
    /// Deserializes one constant response and merges every section it carries, not only the
    /// requested one, into the shared tables. Each section is checked on its own, so a response
    /// holding several sections updates all of them. Any section whose type equals eConstIndex sets
    /// bIsDone. At the end, while isConstantsLoaded is false, bIsDone decides whether
    /// currentConstIndex moves on before the next request is sent.
    /// </summary>
    private void handle_RequestConst(MemoryStream data)
    {
        // lastConstLoadTime and, a few lines below, countStateConst are reset on every response,
        // whether or not first loading is still running.
        lastConstLoadTime = 0;

        // During first loading this is the type that was requested. After that it is set to a type
        // that none of the sections below compare against, so later responses only refresh the
        // tables.
        Farm.ConstantType eConstIndex;
        if (!isConstantsLoaded)
        {
            // currentConstIndex points into LIST_CONST at the type most recently requested.
            eConstIndex = LIST_CONST[currentConstIndex];
        }
        else
        {
            eConstIndex = Farm.ConstantType.CONSTANT_QUEST_CLOVER_GIFT;
        }

        // bIsDone records that the requested section arrived. isFDone stays true unless the dog
        // level table is still short of its total, and in that case it holds back bIsDone for the
        // level step.
        bool bIsDone = false;
                                  bool isFDone = true;
        countStateConst = 0;



        Utils.debug("handle_RequestConst");
        Farm.ResponseGetConst response = new Farm.ResponseGetConst();
        Farm.ResponseGetConst.Deserialize(data, response);
        Debug.Log("eConstIndex:" + eConstIndex);
        Debug.Log("data:" + data.Length);
        // Garden boost
        if (response.GardenBoostConstList != null)
        {
            // Replaced whole on each response that carries it.
            boostConstList = response.GardenBoostConstList;
            if (eConstIndex == Farm.ConstantType.CONSTANT_GARDEN_BOOST)
            {
                bIsDone = true;
            }
        }

        // Lucky Roulette
        if (response.LuckyRouletteConstList != null)
        {
            // Once the roulette list is present, the free-chip, shop and bonus lists are
            // dereferenced without their own null checks. A response carrying the roulette list
            // must therefore carry them as well.
            constLuckyRoulette = response.LuckyRouletteConstList.LuckyRouletteConst;
            constLuckyRouletteFreeChip = response.LuckyRouletteFreeChipConstList.LuckyRouletteFreeChipConst;
            constLuckyRouletteShop = response.LuckyRouletteShopConstList.LuckyRouletteShopConst;
            constYellowMaxSpin = response.YellowMaxSpin;
            constPuprleMaxSpin = response.PurpleMaxSpin;
            constYellowChipScore = response.YellowChipScore;
            constPurpleChipScore = response.PurpleChipScore;
            constLuckyRouletteBonusConstLst = response.LuckyRouletteBonusList.LuckyRouletteBonusConst;

            if (eConstIndex == Farm.ConstantType.CONSTANT_LUCKY_ROULETTE)
            {
                bIsDone = true;
            }
        }

        // Shop
        if (response.Shop != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_SHOP)
            {
                bIsDone = true;
            }
            Utils.debug("CONST SHOP", false);
            // The list from the response replaces the stored one. The loops below then reorder it
            // and index it.
            constItemShopList = response.Shop.Items;

            // At level 100 and above, items of category 9 with type 200, 201 or 202 are moved to
            // the end of the list, keeping their relative order. Example: [A, B(9/200), C,
            // D(9/202)] becomes [A, C, B, D].
            if (level >= 100)
            {
                Farm.MsgItem itemData;
                // Matches are gathered first and moved afterwards. Removing from the list inside
                // the index loop would shift the next entry into the current slot and skip it.
                List<Farm.MsgShopItem> listItemShopToMoved = new List<Farm.MsgShopItem>();
                for (int i = 0; i < constItemShopList.Count; i++)
                {
                    itemData = constItemShopList[i].SellItem;
                    if (itemData.Category == 9)
                    {
                        if (itemData.Type == 200 || itemData.Type == 201 || itemData.Type == 202)
                        {
                            listItemShopToMoved.Add(constItemShopList[i]);
                        }
                    }
                }

                // Remove followed by Add takes each match out of its place and appends it, so the
                // moved items end up in the order they were found.
                foreach (Farm.MsgShopItem value in listItemShopToMoved)
                {
                    this.constItemShopList.Remove(value);
                    this.constItemShopList.Add(value);
                }
            }

            // Init data for load plant in shop
            ShopHandler.s_bIsSaleHot = false;
            // One pass over the shop list fills three things: the hot-category list and the sale
            // flag on ShopHandler, dictItemShop by id, and dictCategoryItemShop for items sold
            // alone. s_bIsSaleHot is cleared just above so it reflects only this list.
            // s_lHotCategories is not cleared and keeps categories from earlier responses.
            foreach (Farm.MsgShopItem item in constItemShopList)
            {
                if (item.StatusHot)
                {
                    bool isExist = false;
                    // A linear check, so each category is added to s_lHotCategories at most once.
                    foreach (int category in ShopHandler.s_lHotCategories)
                    {
                        if (item.SellItem.Category == category)
                        {
                            isExist = true;
                            break;
                        }
                    }

                    // Check sale
                    if (!ShopHandler.s_bIsSaleHot)
                    { // First time
                        // A hot item counts as on sale when its shown price is above its charged
                        // price in any of the four currencies. Example: DisplayPriceGold 120 with
                        // PriceGold 100 sets the flag. Once the flag is set, later items skip this
                        // check.
                        if (item.DisplayPriceDiamond > item.PriceDiamond || item.DisplayPriceGold > item.PriceGold
                        		|| item.DisplayPriceBonusStamp > item.PriceBonusStamp || item.DisplayPriceGoldLevel > item.PriceGoldLevel)
                        {
                            ShopHandler.s_bIsSaleHot = true;
                        }
                    }

                    if (!isExist)
                    {
                        ShopHandler.s_lHotCategories.Add(item.SellItem.Category);
                    }
                }

                // The first item seen for an id is kept. A later item with the same id, in this
                // response or a later one, does not replace it.
                if (!dictItemShop.ContainsKey(item.Id))
                {
                    dictItemShop.Add(item.Id, item);
                }

                // Check single item
                if (item.BonusItems == null || item.BonusItems.Count == 0)
                { // Single item
                    // Items with no bonus items are indexed by category, then by a key built from
                    // type and amount. getShopItem(cat, type, ...) rebuilds the same key to find
                    // them.
                    Dictionary<string, Farm.MsgShopItem> dictSingleItem = null;
                    if (!dictCategoryItemShop.TryGetValue(item.SellItem.Category, out dictSingleItem))
                    {
                        dictSingleItem = new Dictionary<string, Farm.MsgShopItem>();
                        dictCategoryItemShop.Add(item.SellItem.Category, dictSingleItem);
                    }
                    if (dictSingleItem != null)
                    {
                        Farm.MsgShopItem dummyItem = null;
                        string key = string.Empty;
                        // An Amount above 1 gives "type_amount"; otherwise the key is just the
                        // type. Example: type 5 with Amount 10 gives "5_10", and type 5 with
                        // Amount 1 gives "5".
                        if (item.SellItem.Amount > 1)
                        {
                            key = item.SellItem.Type + "_" + item.SellItem.Amount;
                        }
                        else
                        {
                            key = item.SellItem.Type.ToString();
                        }

                        // Unlike dictItemShop, a later item with the same category and key
                        // overwrites the earlier one, so the last one in the list wins.
                        if (dictSingleItem.TryGetValue(key, out dummyItem))
                        {
                            dictSingleItem[key] = item;
                        }
                        else
                        {
                            dictSingleItem.Add(key, item);
                        }
                    }
                }
            }
        }

        // Storage
        if (response.Storage != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_STORAGE)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Storage", false);
            // All three storage upgrade lists are read once Storage is present. StorageWarehouse
            // and StorageBarn are dereferenced without checks, so they must arrive together with
            // it.
            constStorageSiloUpgrade = response.Storage.Items;
            constStorageWareHouseUpgrade = response.StorageWarehouse.Items;
            constStorageBarnUpgrade = response.StorageBarn.Items;
        }
        // Pet Only
        if (response.Pet != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_ONLY)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Pet", false);
            // Pet definitions are kept per pet type, then per pet id. Entries are added or
            // overwritten but never removed, so partial lists from several responses accumulate.
            if (!dictPetsConst.ContainsKey((int)Farm.PetType.PET_TYPE_DOG))
            {
                dictPetsConst.Add((int)Farm.PetType.PET_TYPE_DOG, new Dictionary<Int32, Farm.MsgPetConst>());
            }
            if (response.Pet.Items != null)
                foreach (Farm.MsgPetConst item in response.Pet.Items)
                {
                    if (dictPetsConst[(int)Farm.PetType.PET_TYPE_DOG].ContainsKey(item.Id))
                    {
                        dictPetsConst[(int)Farm.PetType.PET_TYPE_DOG][item.Id] = item;
                    }
                    else
                    {
                        dictPetsConst[(int)Farm.PetType.PET_TYPE_DOG].Add(item.Id, item);
                    }
                }
        }
        // Pet General
        if (response.PetGeneral != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_GENERAL)
            {
                bIsDone = true;
            }
            // PetHouse is read only alongside PetGeneral. When PetHouse is missing,
            // listConstPetHouse, which GetPetHouseConst scans, keeps its previous value.
            constPetGeneral = response.PetGeneral;
            if (response.PetHouse != null)
            {
                listConstPetHouse = response.PetHouse.Items;
            }
        }

        // PET WEAR
        if (response.PetWear != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_WEAR)
            {
                bIsDone = true;
            }
            // Wear and item lists are stored as whole lists per pet type and replaced on each
            // response. Pet definitions and levels are instead merged per id or per level.
            if (!dictPetsWearConst.ContainsKey((int)Farm.PetType.PET_TYPE_DOG))
            {
                dictPetsWearConst.Add((int)Farm.PetType.PET_TYPE_DOG, response.PetWear.Items);
            }
            else
            {
                dictPetsWearConst[(int)Farm.PetType.PET_TYPE_DOG] = response.PetWear.Items;
            }
        }

        // DOG ITEM
        if (response.PetItem != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_ITEM)
            {
                bIsDone = true;
            }
            if (!dictPetsItemConst.ContainsKey((int)Farm.PetType.PET_TYPE_DOG))
            {
                dictPetsItemConst.Add((int)Farm.PetType.PET_TYPE_DOG, response.PetItem.Items);
            }
            else
            {
                dictPetsItemConst[(int)Farm.PetType.PET_TYPE_DOG] = response.PetItem.Items;
            }
        }
        // Pet Level
        if (response.PetLevel != null)
        {
            Utils.debug("CONST Pet Level", false);
            // Level entries are merged into the dog's dictionary by level number.
            if (!dictPetsLevelConst.ContainsKey((int)Farm.PetType.PET_TYPE_DOG))
            {
                dictPetsLevelConst.Add((int)Farm.PetType.PET_TYPE_DOG, new Dictionary<Int32, Farm.MsgPetLevelConst>());
            }
            foreach (Farm.MsgPetLevelConst values in response.PetLevel.Items)
            {
                if (dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_DOG].ContainsKey(values.Level))
                {
                    dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_DOG][values.Level] = values;
                }
                else
                {
                    dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_DOG].Add(values.Level, values);
                }
            }
            // Dog levels can arrive in pages. While fewer levels are stored than PetLevelTotal,
            // the start index moves 50 further and isFDone is cleared. bIsDone then stays false,
            // currentConstIndex is not advanced, and the same type is requested again. Example:
            // with a total of 120 and 50 new levels per page, the stored count goes 50, then 100
            // (both short), then 120, which ends the step.
            if (dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_DOG].Count < response.PetLevelTotal)
            {
                petLevelStartIdx += 50;
                isFDone = false;
            }

            if (isFDone && (eConstIndex == Farm.ConstantType.CONSTANT_PET_LEVEL))
            {
                bIsDone = true;
            }
        }

        // Pet Cat Only
        if (response.PetCat != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_CAT_ONLY)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Cat", false);
            if (!dictPetsConst.ContainsKey((int)Farm.PetType.PET_TYPE_CAT))
            {
                dictPetsConst.Add((int)Farm.PetType.PET_TYPE_CAT, new Dictionary<Int32, Farm.MsgPetConst>());
            }
            if (response.PetCat.Items != null)
                foreach (Farm.MsgPetConst item in response.PetCat.Items)
                {
                    if (dictPetsConst[(int)Farm.PetType.PET_TYPE_CAT].ContainsKey(item.Id))
                    {
                        dictPetsConst[(int)Farm.PetType.PET_TYPE_CAT][item.Id] = item;
                    }
                    else
                    {
                        dictPetsConst[(int)Farm.PetType.PET_TYPE_CAT].Add(item.Id, item);
                    }
                }
        }

        // CAT WEAR
        if (response.PetCatWear != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_CAT_WEAR)
            {
                bIsDone = true;
            }
            if (!dictPetsWearConst.ContainsKey((int)Farm.PetType.PET_TYPE_CAT))
            {
                dictPetsWearConst.Add((int)Farm.PetType.PET_TYPE_CAT, response.PetCatWear.Items);
            }
            else
            {
                dictPetsWearConst[(int)Farm.PetType.PET_TYPE_CAT] = response.PetCatWear.Items;
            }
        }

        // CAT ITEM
        if (response.PetCatItem != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_CAT_ITEM)
            {
                bIsDone = true;
            }
            if (!dictPetsItemConst.ContainsKey((int)Farm.PetType.PET_TYPE_CAT))
            {
                dictPetsItemConst.Add((int)Farm.PetType.PET_TYPE_CAT, response.PetCatItem.Items);
            }
            else
            {
                dictPetsItemConst[(int)Farm.PetType.PET_TYPE_CAT] = response.PetCatItem.Items;
            }
        }
        // Pet Cat Level	
        if (response.PetCatLevel != null)
        {
            // Cat and penguin levels have no paging check: their step is done as soon as the
            // section arrives.
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_CAT_LEVEL)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Pet Cat Level", false);
            if (!dictPetsLevelConst.ContainsKey((int)Farm.PetType.PET_TYPE_CAT))
            {
                dictPetsLevelConst.Add((int)Farm.PetType.PET_TYPE_CAT, new Dictionary<Int32, Farm.MsgPetLevelConst>());
            }
            foreach (Farm.MsgPetLevelConst values in response.PetCatLevel.Items)
            {
                if (dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_CAT].ContainsKey(values.Level))
                {
                    dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_CAT][values.Level] = values;
                }
                else
                {
                    dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_CAT].Add(values.Level, values);
                }
            }
        }

        // Pet Penguin Only
        if (response.PetPenguin != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_PENGUIN_ONLY)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Penguin", false);
            if (!dictPetsConst.ContainsKey((int)Farm.PetType.PET_TYPE_PENGUIN))
            {
                dictPetsConst.Add((int)Farm.PetType.PET_TYPE_PENGUIN, new Dictionary<Int32, Farm.MsgPetConst>());
            }
            // Same per-id merge as the dog section, stored under the penguin type.
            if (response.PetPenguin.Items != null)
                foreach (Farm.MsgPetConst item in response.PetPenguin.Items)
                {
                    if (dictPetsConst[(int)Farm.PetType.PET_TYPE_PENGUIN].ContainsKey(item.Id))
                    {
                        dictPetsConst[(int)Farm.PetType.PET_TYPE_PENGUIN][item.Id] = item;
                    }
                    else
                    {
                        dictPetsConst[(int)Farm.PetType.PET_TYPE_PENGUIN].Add(item.Id, item);
                    }
                }
        }

        // PENGUIN WEAR
        if (response.PetPenguinWear != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_PENGUIN_WEAR)
            {
                bIsDone = true;
            }
            if (!dictPetsWearConst.ContainsKey((int)Farm.PetType.PET_TYPE_PENGUIN))
            {
                dictPetsWearConst.Add((int)Farm.PetType.PET_TYPE_PENGUIN, response.PetPenguinWear.Items);
            }
            else
            {
                dictPetsWearConst[(int)Farm.PetType.PET_TYPE_PENGUIN] = response.PetPenguinWear.Items;
            }
        }

        // PENGUIN ITEM
        if (response.PetPenguinItem != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_PENGUIN_ITEM)
            {
                bIsDone = true;
            }
            if (!dictPetsItemConst.ContainsKey((int)Farm.PetType.PET_TYPE_PENGUIN))
            {
                dictPetsItemConst.Add((int)Farm.PetType.PET_TYPE_PENGUIN, response.PetPenguinItem.Items);
            }
            else
            {
                dictPetsItemConst[(int)Farm.PetType.PET_TYPE_PENGUIN] = response.PetPenguinItem.Items;
            }
        }
        // Pet Penguin Level	
        if (response.PetPenguinLevel != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_PENGUIN_LEVEL)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Pet Penguin Level", false);
            if (!dictPetsLevelConst.ContainsKey((int)Farm.PetType.PET_TYPE_PENGUIN))
            {
                dictPetsLevelConst.Add((int)Farm.PetType.PET_TYPE_PENGUIN, new Dictionary<Int32, Farm.MsgPetLevelConst>());
            }
            foreach (Farm.MsgPetLevelConst values in response.PetPenguinLevel.Items)
            {
                if (dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_PENGUIN].ContainsKey(values.Level))
                {
                    dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_PENGUIN][values.Level] = values;
                }
                else
                {
                    dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_PENGUIN].Add(values.Level, values);
                }
            }
        }

        // Pot
        if (response.Pot != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_POT)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Pot", false);
            // The three pot fields are kept on UserData. They are pushed to GardenManager only
            // when its instance already exists.
            potConst = response.Pot;
            potCombo = response.PotCombo;
            potComboRequirement = response.PotComboRequirement;
            if (GardenManager.instance != null)
            {
                GardenManager.instance.LoadPotConst(potConst);
            }
        }

        // Plant
        if (response.Plant != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PLANT)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Plant", false);

            plantConst = response.Plant;
            // Grow constants go straight to a static field on GardenManager, so they are set even
            // when no instance exists.
            GardenManager.s_plantGrowConst = response.PlantGrowConst;
            if (GardenManager.instance != null)
            {
                GardenManager.instance.LoadPlantConst(plantConst);
            }
        }

        // Trophy Gold 
        if (response.TrophyGold != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_TROPHY)
            {
                bIsDone = true;
            }
            Utils.debug("CONST TrophyGold", false);

            // goldList gets a leading 0 followed by each trophy's NeededValue in list order.
            // Example: needed values 100 and 500 give [0, 100, 500].
            GoldTrophyConst = response.TrophyGold.Trophy;
            LeaderBoardController.goldList = new long[GoldTrophyConst.Count + 1];
            LeaderBoardController.goldList[0] = 0;
            for (int i = 0; i < GoldTrophyConst.Count; i++)
            {
                LeaderBoardController.goldList[i + 1] = GoldTrophyConst[i].NeededValue;
            }
        }
        // Trophy Level 
        if (response.TrophyLevel != null)
        {
            // Both gold and level trophies finish the CONSTANT_TROPHY step, so whichever arrives
            // ends it.
            if (eConstIndex == Farm.ConstantType.CONSTANT_TROPHY)
            {
                bIsDone = true;
            }
            Utils.debug("CONST TrophyLevel", false);
            TrophyConst = response.TrophyLevel.Trophy;
            // LevelList has one more slot than goldList: a leading 0, the needed values, then a
            // closing 10000. Example: needed values 5 and 10 give [0, 5, 10, 10000].
            LeaderBoardController.LevelList = new long[TrophyConst.Count + 2];
            LeaderBoardController.LevelList[0] = 0;
            LeaderBoardController.LevelList[LeaderBoardController.LevelList.Length - 1] = 10000;

            for (int i = 0; i < TrophyConst.Count; i++)
            {
                Farm.MsgTrophyConst value = TrophyConst[i];
                LeaderBoardController.LevelList[i + 1] = value.NeededValue;
                // add to array
                if (dicTrophyConst.ContainsKey(value.Id))
                {
                    dicTrophyConst[value.Id] = value;
                }
                else
                {
                    dicTrophyConst.Add(value.Id, value);
                }
            }
        }

        // GardenSlot
        if (response.GardenSlot != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_GARDEN_SLOT)
            {
                bIsDone = true;
            }
            Utils.debug("CONST GardenSlot", false);
            // Stored, and pushed to GardenManager only when its instance exists, in the same way
            // as the pot constants.
            slotConst = response.GardenSlot;
            if (GardenManager.instance != null)
            {
                GardenManager.instance.LoadSlotConst(slotConst);
            }
        }

        // Levels
        if (response.Levels != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_LEVEL)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Levels", false);
            // Replaced whole, unlike the merged dictionaries around it.
            levelConsts = response.Levels;
        }

        // Decoautos
        if (response.Decoautos != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_DECOAUTO)
            {
                bIsDone = true;
            }
            Utils.debug("CONST Decoautos", false);
            // Merged by MId; for a repeated MId the last entry wins.
            foreach (Farm.MsgDecorautoConst decoConst in response.Decoautos.Items)
            {
                if (dicDecoautoList.ContainsKey(decoConst.MId))
                {
                    dicDecoautoList[decoConst.MId] = decoConst;
                }
                else
                {
                    dicDecoautoList.Add(decoConst.MId, decoConst);
                }
            }
        }

        // Quest
        if (response.QuestConfig != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_QUEST)
            {
                bIsDone = true;
            }
            questConst = response.QuestConfig;
        }

        // Garden Unlock
        if (response.GardenUnlock != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_GARDEN_UNLOCK)
            {
                bIsDone = true;
            }
            // With no Items, the section still completes its step but changes nothing.
            if (response.GardenUnlock.Items != null)
            {
            	foreach(Farm.MsgGardenUnlockConst gardenU in response.GardenUnlock.Items)
	            {
	                if (dicMsgGardenUnlockList.ContainsKey(gardenU.Id))
	                {
	                    dicMsgGardenUnlockList[gardenU.Id] = gardenU;
	                }
	                else
	                {
	                    dicMsgGardenUnlockList.Add(gardenU.Id, gardenU);
	                }
	            }
            }
        }

        // Pet Birds
        if (response.PetBird != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_BIRD)
            {
                bIsDone = true;
            }
            // As with garden unlocks, a section without Birds completes its step but changes
            // nothing; entries are merged by BirdId.
            if (response.PetBird.Birds != null)
            {
	            foreach (Farm.MsgBirdsConst value in response.PetBird.Birds)
	            {
	                if (dicBirdsConst.ContainsKey(value.BirdId))
	                {
	                    dicBirdsConst[value.BirdId] = value;
	                }
	                else
	                {
	                    dicBirdsConst.Add(value.BirdId, value);
	                }
	            }
            }
        }

        // Pet Bird Gift
        if (response.PetBirdGift != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_PET_BIRD_GIFT)
            {
                bIsDone = true;
            }
            if (response.PetBirdGift.BirdGifts != null)
            {
                foreach (Farm.MsgBirdGift value in response.PetBirdGift.BirdGifts)
                {
                    if (dicBirdsGiftConst.ContainsKey(value.BirdId))
                    {
                        dicBirdsGiftConst[value.BirdId] = value;
                    }
                    else
                    {
                        dicBirdsGiftConst.Add(value.BirdId, value);
                    }
                }
            }
        }

        // Pet Bird Define
        if (response.PetBirdDefine != null)
        {
            // Bird definitions have no step check, so this section never sets bIsDone.
            lstBirdDefine = response.PetBirdDefine.BirdDefine;
        }

        // ExchangeConstList
        if (response.ExchangeConstList != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_EXCHANGE_ITEMS)
            {
                bIsDone = true;
            }
            exchangeConstList = response.ExchangeConstList;
        }

        // OrderVipConst
        if (response.OrderVipConst != null)
        {
            // The VIP order constants are handed to CatDialog rather than stored on UserData, and
            // this section has no step check either.
            CatDialog.SetOrderVipConst(response.OrderVipConst);
        }
        // MysteryBoxConst
        if (response.MysteryChestConstList != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_MYSTERY_CHEST)
            {
                bIsDone = true;
            }
            // Mystery chest constants go straight to static fields on SMysteryChestManager. The
            // mission list below never sets bIsDone.
            SMysteryChestManager.s_MysteryChestConstList = response.MysteryChestConstList;
        }
        // MysteryChestMissionConstList
        if (response.MysteryChestMissionConstList != null)
        {
            SMysteryChestManager.s_MysteryChestMissionConstList = response.MysteryChestMissionConstList;
        }
        // SFUSION
        // Mix Plant Slot
        if (response.MixPlantSlot != null)
        {
            if (eConstIndex == Farm.ConstantType.CONSTANT_MIX_PLANT)
            {
                bIsDone = true;
            }
            // The SFusion sections write static fields on SFusionSeedManager and
            // FS_MachineSlotHander. Only MixPlantSlot completes the CONSTANT_MIX_PLANT step.
            SFusionSeedManager.s_ListSlotConst = response.MixPlantSlot.Items;
        }

        // Mix Plant Slot Level
        if (response.MixPlantSlotLevel != null)
        {
            SFusionSeedManager.s_ListSlotLevelConst = response.MixPlantSlotLevel.Items;
        }
        // Mix Plant
        if (response.MixPlant != null)
        {
            // A new map from SeedId to (MixToSeedId to detail) is built from this response and
            // swapped in at the end. Seeds absent from this response are dropped rather than kept
            // from earlier ones.
            Dictionary<int, Dictionary<int, Farm.MsgMixPlantDetailConst>> dict_MixPlantConst = new Dictionary<int, Dictionary<int, Farm.MsgMixPlantDetailConst>>();
            foreach (Farm.MsgMixPlantConst message_ in response.MixPlant.Items)
            {
                if (!dict_MixPlantConst.ContainsKey(message_.SeedId))
                {
                    Dictionary<int, Farm.MsgMixPlantDetailConst> mixPlantDetailConstDictionary_ = new Dictionary<int, Farm.MsgMixPlantDetailConst>();
                    // Dictionary.Add throws on a repeated key, so MixToSeedId values must be
                    // unique within one seed's MixDetail.
                    foreach (Farm.MsgMixPlantDetailConst msgDetailConstMix_ in message_.MixDetail)
                    {
                        mixPlantDetailConstDictionary_.Add(msgDetailConstMix_.MixToSeedId, msgDetailConstMix_);
                    }
                    dict_MixPlantConst.Add(message_.SeedId, mixPlantDetailConstDictionary_);
                }
                else
                {
                    // A repeated SeedId rebuilds its inner map from this entry's details, so the
                    // last entry for a seed wins.
                    Dictionary<int, Farm.MsgMixPlantDetailConst> mixPlantDetailConstDictionary_ = new Dictionary<int, Farm.MsgMixPlantDetailConst>();
                    foreach (Farm.MsgMixPlantDetailConst msgDetailConstMix_ in message_.MixDetail)
                    {
                        mixPlantDetailConstDictionary_.Add(msgDetailConstMix_.MixToSeedId, msgDetailConstMix_);
                    }
                    dict_MixPlantConst[message_.SeedId] = mixPlantDetailConstDictionary_;
                }
            }

            SFusionSeedManager.s_DictMixPlantConst = dict_MixPlantConst;
        }
        // MixPlantGeneral is stored as it is and also unpacked into the mix price map and the
        // skip-time price.
        if (response.MixPlantGeneral != null)
        {
            SFusionSeedManager.s_ListMixGeneralConst = response.MixPlantGeneral;
            //MixPlantCostMixSeedPrice
            Dictionary<int, long> DictFormulaMixPrice_ = new Dictionary<int, long>();
            // Entries are copied into a new dictionary that replaces the static one. For a
            // repeated Key the last Value wins.
            foreach (Farm.MsgLongMapEntry msgMixPlantC_ in response.MixPlantGeneral.MixPlantCostMixSeedPrice)
            {
                if (DictFormulaMixPrice_.ContainsKey(msgMixPlantC_.Key))
                {
                    DictFormulaMixPrice_[msgMixPlantC_.Key] = msgMixPlantC_.Value;
                }
                else
                {
                    DictFormulaMixPrice_.Add(msgMixPlantC_.Key, msgMixPlantC_.Value);
                }
            }

            SFusionSeedManager.s_DictFormulaMixPrice = DictFormulaMixPrice_;
            FS_MachineSlotHander.s_SkipTimePricePerMinute = (float)response.MixPlantGeneral.SkipTimePriceDiamondPerMinute;
        }


        //load next constant

        if (isConstantsLoaded == false)
        {
            // The index moves on only when the requested section arrived; otherwise the same type
            // is requested again. Example: with a LIST_CONST of length 3 and index 2 done, the
            // index becomes 3, no request is sent, and loading is marked finished.
            if (bIsDone)
            {
                currentConstIndex++;
            }
            if (currentConstIndex < LIST_CONST.Length)
            {
                // Reassigned only for the log line below; SendRequestConst takes no arguments.
                eConstIndex = LIST_CONST[currentConstIndex];
                Utils.debug("Next Load iConstIndex: " + eConstIndex, false);
                SendRequestConst();
            }
            else
            { //load const done => continue init Global

                // Once this is set, later responses skip this whole block and no further requests
                // are sent from here.
                isConstantsLoaded = true;
            }
        }


    }

    /// <summary>
    /// Looks up the shop id in dictItemShop. An unknown id returns 0, the same as an item with no
    /// gold price.
    /// </summary>
    public long getShopItemPriceGold(int shopID)
    {
        Farm.MsgShopItem item;
        if (dictItemShop.TryGetValue(shopID, out item))
        {
            return item.PriceGold;
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as the gold getter; an unknown id returns 0.
    /// </summary>
    public int getShopItemPriceDiamond(int shopID)
    {
        Farm.MsgShopItem item;
        if (dictItemShop.TryGetValue(shopID, out item))
        {
            return item.PriceDiamond;
        }
        return 0;
    }

    /// <summary>
    /// Returns null for ids not in dictItemShop. handle_ShopBuy uses this lookup to find the bought
    /// item.
    /// </summary>
    public Farm.MsgShopItem getShopItem(int shopID)
    {
        Farm.MsgShopItem item;
        if (dictItemShop.TryGetValue(shopID, out item))
        {
            return item;
        }
        return null;
    }

    /// <summary>
    /// Counts the dog's level entries rather than reading the highest level number, so it equals
    /// the top level only when levels run from 1 to N without gaps. Example: levels 1 to 30 stored
    /// gives 30. Other pet types are not counted.
    /// </summary>
    public int getMaxPetLevel()
    {
        if (dictPetsLevelConst.ContainsKey((int)Farm.PetType.PET_TYPE_DOG) && dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_DOG] != null)
        {
            return dictPetsLevelConst[(int)Farm.PetType.PET_TYPE_DOG].Count;
        }
        return 0;
    }

    /// <summary>
    /// Finds the level entry for the pet type and level, then returns the first skill in PetSkills
    /// whose PetId matches. Returns null if either step finds nothing.
    /// </summary>
    public Farm.MsgPetLevelSkill getPetLevelSkill(int _typePet, int _idPet, int _level)
    {
        Farm.MsgPetLevelConst levelConst = GetLevelConstPet(_typePet, _level);
        if (levelConst != null)
        {
            for (int i = 0; i < levelConst.PetSkills.Count; i++)
            {
                if (levelConst.PetSkills[i].PetId == _idPet)
                {
                    return levelConst.PetSkills[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds an item sold alone (with no bonus items) by category, type and amount, using the same
    /// key shape as the const handler. Example: cat 4, type 12, amount 5 looks up "12_5" in
    /// category 4, while amount 1 looks up "12".
    /// </summary>
    public Farm.MsgShopItem getShopItem(int cat, int type, Farm.MoneyType mType = Farm.MoneyType.USE_GOLD, long amount = 1)
    {
        Dictionary<string, Farm.MsgShopItem> dictSingleItem;
        if (!dictCategoryItemShop.TryGetValue(cat, out dictSingleItem))
        {
            return null;
        }

        Farm.MsgShopItem item;
        string key = string.Empty;
        if (amount == 1)
        {
            key = type.ToString();
        }
        else
        {
            key = type + "_" + amount;
        }

        if (!dictSingleItem.TryGetValue(key, out item))
        {
            return null;
        }

        // The item is returned only if it can be paid the requested way: a gold price above 0 for
        // USE_GOLD, a diamond price above 0 for USE_DIAMOND, or any item for FREE. Any other money
        // type gives null.
        if ((mType == Farm.MoneyType.USE_GOLD && item.PriceGold > 0)
            || (mType == Farm.MoneyType.USE_DIAMOND && item.PriceDiamond > 0)
            || mType == Farm.MoneyType.FREE)
        {
            return item;
        }
        return null;
    }

    public void sendShopBuyMultiItem(List<int> itemIDs, List<int> listAmounts, Farm.MoneyType moneyType, Vector3 spawnPosition, CallbackBuyMultiItems cb = null)
    {
        // The callback and spawn position are kept in fields that handleShopBuyMultiItem reads. A
        // second call before the response arrives replaces the first call's values.
        o_callbackBuyMultiItems = cb;
        spawnItemsPosition = spawnPosition;

        Farm.RequestShopBuyMulti request = new Farm.RequestShopBuyMulti();
        request.ShopItemId = itemIDs;
        request.BuyAmount = listAmounts;
        request.MoneyType = moneyType;

        // The promotion lists run parallel to itemIDs. An item counts as promoted only when both
        // promo dictionaries hold it; otherwise it gets 0 in both lists. Example: itemIDs [4, 9]
        // with only 9 promoted give [0, itemPromo] and [0, promoId].
        List<int> promotionItemIds = new List<int>();
        List<int> promotionIds = new List<int>();
        foreach (int itemID in itemIDs)
        {
            if (PromoShopDict.ContainsKey(itemID) && PromoIDDict.ContainsKey(itemID))
            {
                promotionItemIds.Add(PromoShopDict[itemID].PromoItemId);
                promotionIds.Add(PromoIDDict[itemID].PromoId);
            }
            else
            {
                promotionItemIds.Add(0);
                promotionIds.Add(0);
            }
        }
        request.PromotionItemId = promotionItemIds;
        request.PromotionId = promotionIds;

        sendRequest<Farm.RequestShopBuyMulti>(Farm.CommandId.SHOP_BUY_MULTI, request);
    }

    private void handleShopBuyMultiItem(MemoryStream data)
    {
        Utils.debug("handleShopBuyMultiItem: ", false);
        Farm.ResponseShopBuyMulti response = Farm.ResponseShopBuyMulti.Deserialize(data);
        Utils.debug("Result: " + response.Result, false);

        // The callback runs for every result, including failures, and is cleared so it fires once
        // per request.
        if (o_callbackBuyMultiItems != null)
        {
            o_callbackBuyMultiItems(response);
            o_callbackBuyMultiItems = null;
        }

        if (response.Result == Farm.ResponseCode.SUCCESS)
        {
            // Spent money shown as a negative item
            Farm.MsgItem spentItem = new Farm.MsgItem();
            // The spent amount is added to ReceivedItems as a negative entry, so the spawn effect
            // and updateItemAmount deduct it along with the gains. Example: spending 300 gold adds
            // an entry of category 2 with Amount -300. A money type outside these three leaves
            // category and type at their defaults.
            if (response.MoneyType == Farm.MoneyType.USE_DIAMOND)
            {
                spentItem.Category = 3;
            }
            else if (response.MoneyType == Farm.MoneyType.USE_GOLD)
            {
                spentItem.Category = 2;
            }
            else if (response.MoneyType == Farm.MoneyType.USE_BONUS_STAMP)
            {
                spentItem.Category = 7;
                spentItem.Type = 7;
            }
            spentItem.Amount = -response.SpendMoney;
            response.ReceivedItems.Add(spentItem);

            // The combined list drives both the on-screen spawn, at the position saved by
            // sendShopBuyMultiItem, and the stored item amounts, followed by a HUD refresh.
            Global.SpamItem.SpamResource(response.ReceivedItems, spawnItemsPosition, 0f);
            updateItemAmount(response.ReceivedItems, true);
            refreshHUD();
        }
    }

    /// <summary>
    /// An explicit promotion sets only PromotionItemId and keeps promotionID as passed. Without
    /// one, both ids are taken from the promo dictionaries when both hold shopID, and these
    /// override promotionID. buyAmount is narrowed to int for the request.
    /// </summary>
    public void send_ShopBuy(int shopID, long buyAmount, Farm.MoneyType moneyType, int goldSpent = 0, int promotionID = 0, Farm.MsgPromotionShopItemConst promotion = null)
    {
        Farm.RequestShopBuy request = new Farm.RequestShopBuy();
        request.ShopItemId = shopID;
        request.BuyAmount = (int)buyAmount;
        request.MoneyType = moneyType;
        request.PromotionId = promotionID;
        if (promotion != null)
        {
            request.PromotionItemId = promotion.PromoItemId;
        }
        else if (PromoShopDict.ContainsKey(shopID) && PromoIDDict.ContainsKey(shopID))
        {
            request.PromotionItemId = PromoShopDict[shopID].PromoItemId;
            request.PromotionId = PromoIDDict[shopID].PromoId;
        }
        sendRequest<Farm.RequestShopBuy>(Farm.CommandId.SHOP_BUY, request);
    }

    private void handle_ShopBuy(MemoryStream data)
    {
        Utils.debug("HandleShopBuy: ", false);
        Farm.ResponseShopBuy response = Farm.ResponseShopBuy.Deserialize(data);
        // A failed purchase returns before anything changes: no currency or item update, and no
        // panel is called back.
        if (response.Result != Farm.ResponseCode.SUCCESS)
        {
            return;
        }

        Farm.MoneyType moneyType = response.MoneyType;
        // Looked up in dictItemShop by id. The rest of the handler reads its SellItem for the
        // amount credited and for routing.
        Farm.MsgShopItem shopItem = getShopItem(response.ShopItemId);
        int buyAmount = response.BuyAmount;
        int shopID = response.ShopItemId;

        // Pay
        if (moneyType == Farm.MoneyType.USE_DIAMOND)
        {
            // Each money type is deducted in its own place, and only gold purchases also update
            // the shop buy counters. Bonus stamps are adjusted through updateItemAmount with
            // false, while the received items below pass true.
            diamond -= (int)response.SpendMoney;
        }
        else if (moneyType == Farm.MoneyType.USE_GOLD)
        {
            gold -= response.SpendMoney;
            UpdateShopBuyCounters(shopID, buyAmount);
        }
        else if (moneyType == Farm.MoneyType.USE_BONUS_STAMP)
        {
            updateItemAmount(7, 7, (int)response.SpendMoney, false);
        }
        else if (moneyType == Farm.MoneyType.USE_PET_HEART)
        {
            Pets.Heart -= (int)response.SpendMoney;
            Global.hudProperties.updateDisplayHappy();
        }

        // Receive
        updateItemAmount(shopItem.SellItem.Category, shopItem.SellItem.Type, (int)shopItem.SellItem.Amount * buyAmount, true);
        // The sold item was credited just above as its unit Amount times buyAmount; for example,
        // Amount 10 bought 3 times gives 30. Bonus items from the response are then credited with
        // their own amounts, not multiplied.
        if (response.BonusItems != null && response.BonusItems.Count > 0)
        {
            for (int i = 0; i < response.BonusItems.Count; i++)
            {
                updateItemAmount(response.BonusItems[i].Category, response.BonusItems[i].Type, (int)response.BonusItems[i].Amount, true);
            }
        }
        refreshHUD();

        // isPetAdded records that the dog-house branch already added the pet or house, so the
        // IBShop block further down does not add it a second time.
        bool isPetAdded = false;
        // Only the first open panel in this chain is called back. The later if blocks run
        // independently of this chain.
        if (ShopHandler.isShow)
        {
            Global.shopControl.refesh(shopID, buyAmount, moneyType);
        }
        else if (DogHouseControl.isShow)
        {
            bool isNewPet = false;
            if (shopItem.SellItem.Category == 17)
            {
                Global.doghouseControl.callBackFromBuyDogItem(shopID, buyAmount, moneyType);
            }
            else if (shopItem.SellItem.Category == 26)
            {
                Global.doghouseControl.callBackFromBuyGardenBoostItem(shopID, buyAmount, moneyType);
            }
            else
            {
                if (shopItem.SellItem.Category == 11)
                {
                    // A bought pet (category 11) is added locally with level 1, status 3 and
                    // zeroed timers, using the sold item's type as its id.
                    Farm.MsgPet newPet = new Farm.MsgPet();
                    newPet.Id = shopItem.SellItem.Type;
                    newPet.Level = 1;
                    newPet.Status = 3;
                    newPet.TimeLastGrow = 0;
                    newPet.TimeFull = 0;
                    Pets.Pets.Add(newPet);
                    isNewPet = true;
                    isPetAdded = true;
                }
                else if (shopItem.SellItem.Category == 18)
                {
                    // Houses (category 18) go to HouseStore. If Pets or HouseStore is missing, an
                    // error is logged and isPetAdded stays false.
                    if (Pets != null && Pets.HouseStore != null)
                    {
                        Pets.HouseStore.Add(shopItem.SellItem.Type);
                        isPetAdded = true;
                    }
                    else
                    {
                        Utils.debugError(" Pets !=null  && Pets.HouseStore!=null", false);
                    }
                }
                Global.doghouseControl.callBackFromBuy(shopID, (int)response.SpendMoney, moneyType, isNewPet);
                Global.UImanager.IBShop.CallBackFromBuyPet();
            }
        }
        else if (PetController.isShow)
        {
            PetController.instance.CallBackBuyNewPet(response);
        }
        else if (BirdHouseControl.isShow)
        {
            BirdHouseControl.instance.callBackFromBuy(shopID, (int)response.SpendMoney, moneyType);
            needOpenBirdGarden = true;
            Bird_GetUserBirdNestInfo();
        }

        if (Global.upgradePotPanelHandler.isShow)
        {
            Global.upgradePotPanelHandler.showFromCallBack(response);
        }
        else if (QuickGetItemHandler.instance != null && QuickGetItemHandler.instance.container.activeSelf)
        {
            QuickGetItemHandler.instance.UpgradeCallBackFromShopBuy(shopID, buyAmount, moneyType);
        }

        if (Global.uiUpgradeStorage != null && Global.uiUpgradeStorage.isShow)
        {
            Global.uiUpgradeStorage.upgradeCallBackFormShopBuy();
        }

        if (Global.UImanager.IBShop.isShow)
        {
            // Makes the same pet and house additions for purchases made from IBShop, but only when
            // the dog-house branch did not already make them.
            if (shopItem.SellItem.Category == 11 && !isPetAdded)
            {
                Farm.MsgPet newPet = new Farm.MsgPet();
                newPet.Id = shopItem.SellItem.Type;
                newPet.Level = 1;
                newPet.Status = 3;
                newPet.TimeLastGrow = 0;
                newPet.TimeFull = 0;
                Pets.Pets.Add(newPet);
            }
            else if (shopItem.SellItem.Category == 18 && !isPetAdded)
            {
                if (Pets != null && Pets.HouseStore != null)
                {
                    Pets.HouseStore.Add(shopItem.SellItem.Type);
                }
                else
                {
                    Utils.debugError(" Pets !=null  && Pets.HouseStore!=null", false);
                }
            }
            Global.UImanager.IBShop.CallBackFromBuy();
        }

        // Chip purchases are passed to the event collect manager whenever its lucky view is
        // showing.
        if (UIEventCollectManager.instance.isShowLucky)
        {
            UIEventCollectManager.instance.CallBackFromBuyItemChip(shopID, buyAmount, moneyType);
        }

        // For category 10 purchases, the current pet auto and the list from the response replace
        // the stored ones.
        if (response.BuyItem.Category == 10)
        {
            curPetAuto = response.CurPetauto;
            listPetAuto = response.Petautos;
        }

        if (SFusionSeedManager.Instance.panelUpgradeHandler.containerUpgrade.isActiveAndEnabled)
        {
            SFusionSeedManager.Instance.panelUpgradeHandler.containerUpgrade.CallbackFromShop(response);
        }
    }

    /// <summary>
    /// Always sends USE_ITEM as the money type. The matching response type is read by
    /// handle_UpgrageStorage.
    /// </summary>
    public void send_UpgrageStorage(Farm.StorageType type)
    {
        Farm.RequestStorageUpgrade request = new Farm.RequestStorageUpgrade();
        request.MoneyType = Farm.MoneyType.USE_ITEM;
        request.StorageType = type;
        sendRequest<Farm.RequestStorageUpgrade>(Farm.CommandId.STORAGE_UPGRADE, request);
    }

    private void handle_UpgrageStorage(MemoryStream data)
    {
        Utils.debug("HandleShopBuy: ", false);
        Farm.ResponseStorageUpgrade response = Farm.ResponseStorageUpgrade.Deserialize(data);
        // Sets the level of the storage type named in the response to LevelTo and leaves the other
        // two unchanged. It then rereads the indexer and storage contents from the same response
        // and calls back the storage panel.
        if (response.StorageType == Farm.StorageType.STORAGE_SILO)
        {
            capacityPlantLevel = response.LevelTo;
        }
        else if (response.StorageType == Farm.StorageType.STORAGE_WAREHOUSE)
        {
            capacityWareHouseLevel = response.LevelTo;
        }
        else if (response.StorageType == Farm.StorageType.STORAGE_BARN)
        {
            capacityBarnLevel = response.LevelTo;
        }
        readIndexer(response.Indexer);
        readStorage(response.Storage);
        Global.storageControl.callBackFormUpgrade();
    }

	#region const getters
	/// <summary>
	/// Two-level lookup, first by pet type and then by pet id; returns null when either key is
	/// missing.
	/// </summary>
	public Farm.MsgPetConst GetConstPet(int petType, int petID)
	{
		Dictionary<int, Farm.MsgPetConst> pets;
		Farm.MsgPetConst petConst;
		if (dictPetsConst.TryGetValue(petType, out pets) && pets.TryGetValue(petID, out petConst))
		{
			return petConst;
		}
		return null;
	}

	/// <summary>
	/// Returns the level map for a pet type, or null when that type has not been loaded, because
	/// TryGetValue leaves the out value null on a miss.
	/// </summary>
	public Dictionary<int, Farm.MsgPetLevelConst> GetLevelConstPet(int petType)
	{
		Dictionary<int, Farm.MsgPetLevelConst> levels;
		dictPetsLevelConst.TryGetValue(petType, out levels);
		return levels;
	}

	public Farm.MsgPetLevelConst GetLevelConstPet(int petType, int petLevel)
	{
		// Null when either the pet type or the level is missing.
		Dictionary<int, Farm.MsgPetLevelConst> levels = GetLevelConstPet(petType);
		Farm.MsgPetLevelConst levelConst;
		if (levels != null && levels.TryGetValue(petLevel, out levelConst))
		{
			return levelConst;
		}
		return null;
	}

	/// <summary>
	/// Same lookup as getPetLevelSkill with the arguments in a different order: level first here,
	/// type first there.
	/// </summary>
	public Farm.MsgPetLevelSkill GetPetLevelSkill(int petLevel, int petType, int petID)
	{
		return getPetLevelSkill(petType, petID, petLevel);
	}

	/// <summary>
	/// Returns the stored list itself, or null for a pet type with no items loaded.
	/// </summary>
	public List<Farm.MsgPetItemConst> GetPetItemConstList(int petType)
	{
		List<Farm.MsgPetItemConst> items;
		dictPetsItemConst.TryGetValue(petType, out items);
		return items;
	}

	public List<Farm.MsgPetWearConst> GetPetWearConstList(int petType)
	{
		// Returns the stored list itself, or null for a pet type with no wear loaded.
		List<Farm.MsgPetWearConst> wears;
		dictPetsWearConst.TryGetValue(petType, out wears);
		return wears;
	}

	/// <summary>
	/// Searches every pet type's item list for the id. Returns the first match in the dictionary's
	/// enumeration order, or null.
	/// </summary>
	Farm.MsgPetItemConst GetPetItemConst(int itemID)
	{
		foreach (List<Farm.MsgPetItemConst> items in dictPetsItemConst.Values)
		{
			foreach (Farm.MsgPetItemConst item in items)
			{
				if (item.Id == itemID)
				{
					return item;
				}
			}
		}
		return null;
	}

	// a pet item priced by level costs its gold price once per user level
	public long GetItempetPriceGoldbyLevel(int itemID, int userLevel)
	{
		// Example: PriceGold 20 at user level 15 gives 300. The cast to long comes before the
		// multiply, so the product is computed in 64 bits. An unknown item gives 0.
		Farm.MsgPetItemConst item = GetPetItemConst(itemID);
		return item != null ? (long)item.PriceGold * userLevel : 0;
	}

	/// <summary>
	/// Linear scan of listConstPetHouse, which is filled from PetHouse alongside PetGeneral;
	/// returns null when no house has the id.
	/// </summary>
	public Farm.MsgPetHouseConst GetPetHouseConst(int houseID)
	{
		foreach (Farm.MsgPetHouseConst house in listConstPetHouse)
		{
			if (house.Id == houseID)
			{
				return house;
			}
		}
		return null;
	}

	/// <summary>
	/// Null when the bird id was never loaded.
	/// </summary>
	public Farm.MsgBirdsConst GetBirdConst(int birdID)
	{
		Farm.MsgBirdsConst bird;
		dicBirdsConst.TryGetValue(birdID, out bird);
		return bird;
	}

	/// <summary>
	/// Null when no gift entry was loaded for the bird id.
	/// </summary>
	public Farm.MsgBirdGift GetBirdgiftConst(int birdID)
	{
		Farm.MsgBirdGift gift;
		dicBirdsGiftConst.TryGetValue(birdID, out gift);
		return gift;
	}
	#endregion
}
