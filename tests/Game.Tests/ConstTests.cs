/*
 * Checks that three constant classes built from a parsed SimpleJSON node copy each key into its
 * field, including keys whose field names differ. It also checks that keys left out come back as
 * defaults instead of failing. Each test parses a literal JSON string, passes the node to a
 * constructor and reads the fields back.
 */
using SimpleJSON;
using Xunit;

public class ConstTests
{
	[Fact]
	public void ConstantsReadTheirFieldsFromJson()
	{
		// The JSON keys and the asserted fields differ in name: m_id lands in type,
		// m_buyPriceCredit in buyDiamond and m_secNeedWater in timeToAdult, so renaming either
		// side breaks these pairs.
		PlantConst plant = new PlantConst(JSON.Parse(@"{""m_id"": 3, ""m_name"": ""Rose"", ""m_enable"": true, ""m_unlockGold"": 50,
			""m_buyPriceGold"": 12, ""m_buyPriceCredit"": 1, ""m_secGrowTotal"": 600, ""m_secNeedWater"": 300,
			""m_harvestAmount"": 4, ""m_harvestGainExp"": 7}"));
		Assert.Equal(3, plant.type);
		Assert.Equal("Rose", plant.name);
		Assert.True(plant.enable);
		Assert.Equal(50, plant.unlockGold);
		Assert.Equal(12, plant.buyGold);
		Assert.Equal(1, plant.buyDiamond);
		Assert.Equal(600, plant.growTime);
		Assert.Equal(300, plant.timeToAdult);
		Assert.Equal(4, plant.harvestAmount);
		Assert.Equal(7, plant.harvestGainExp);

		PotConst pot = new PotConst(JSON.Parse(@"{""m_id"": 2, ""m_description"": ""Clay pot"", ""m_enable"": true,
			""m_buyPriceGold"": 100, ""m_buyPriceDiamond"": 5, ""m_sellPriceGold"": 40, ""m_bonusDecreaseGrowTimePercent"": 10,
			""m_bonusGainExpPercent"": 15, ""m_upgradeable"": true, ""m_upgradeRequireLevel"": 8, ""m_upgradeSec"": 3600,
			""m_upgradePriceGold"": 500, ""m_upgradePriceDiamond"": 20, ""m_bonusHarvest"": 2,
			""m_upgradeRequireItems"": [{""id"": 1, ""type"": 9, ""amount"": 3}, {""id"": 4, ""type"": 6, ""amount"": 1}]}"));
		Assert.Equal(2, pot.type);
		Assert.Equal("Clay pot", pot.description);
		Assert.True(pot.enable);
		Assert.Equal(100, pot.priceGold);
		Assert.Equal(5, pot.priceDiamond);
		Assert.Equal(40, pot.sellSprice);
		Assert.Equal(10, pot.decreaseTime);
		Assert.Equal(15, pot.gainExpPercent);
		Assert.True(pot.upgradeable);
		Assert.Equal(8, pot.upgradeRequiredLevel);
		Assert.Equal(3600, pot.upgradeTime);
		Assert.Equal(500, pot.upgradePriceGold);
		Assert.Equal(20, pot.upgradePriceDiamond);
		Assert.Equal(2, pot.bonusHarvest);
		// Each object of m_upgradeRequireItems becomes one list entry, in order, and its id key is
		// read into cat. The first entry therefore gives cat 1, type 9 and amount 3.
		Assert.Equal(2, pot.upgradeRequiredItem.Count);
		Assert.Equal(1, pot.upgradeRequiredItem[0].cat);
		Assert.Equal(9, pot.upgradeRequiredItem[0].type);
		Assert.Equal(3, pot.upgradeRequiredItem[0].amount);
		Assert.Equal(4, pot.upgradeRequiredItem[1].cat);

		// For a slot, m_id is read into id rather than type, and m_potId is read into potType.
		GardenSlotConst slot = new GardenSlotConst(JSON.Parse(@"{""m_id"": 6, ""m_unlockPriceGold"": 250, ""m_unlockPriceDiamond"": 3, ""m_potId"": 2}"));
		Assert.Equal(6, slot.id);
		Assert.Equal(250, slot.unlockPriceGold);
		Assert.Equal(3, slot.unlockPriceDiamond);
		Assert.Equal(2, slot.potType);
	}

	[Fact]
	public void MissingKeysReadAsZeroEmptyAndFalse()
	{
		PotConst pot = new PotConst(JSON.Parse(@"{""m_id"": 2}"));
		Assert.Equal(2, pot.type);
		Assert.Equal("", pot.description);
		Assert.False(pot.enable);
		Assert.Equal(0, pot.priceGold);
		// An absent item array yields an empty list rather than null, so callers can count or loop
		// over it without a check.
		Assert.Empty(pot.upgradeRequiredItem);

		PlantConst plant = new PlantConst(JSON.Parse(@"{""m_id"": 3, ""m_name"": ""Rose""}"));
		Assert.Equal("Rose", plant.name);
		Assert.False(plant.enable);
		Assert.Equal(0, plant.growTime);

		// Even an empty object constructs without throwing, and every checked number comes back as
		// zero.
		GardenSlotConst slot = new GardenSlotConst(JSON.Parse("{}"));
		Assert.Equal(0, slot.id);
		Assert.Equal(0, slot.potType);
	}
}
