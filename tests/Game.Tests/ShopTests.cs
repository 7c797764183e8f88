/*
 * Exercises the gear shop reached from the star map and mission select, the in-mission boost
 * panel, coin-pack purchases through InAppPurchasesManager, and the remote price list. The tests
 * check coins, levels, active items and saved prefs. Coins are set with Options.ForceCoinValue
 * before buying, so each cost shows as a plain difference. ToMission and ToMissionFromSelect take
 * a run from mission select into the first mission, ready to launch. SavedGear reads the stored
 * gear back in a new start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>The shop and purchases (J23-J26), in the menu and in a mission, and the rules they rest on.</summary>
public class ShopTests
{
	[Fact]
	public void The_gear_shop_sells_an_upgrade_and_a_helmet_for_coins_and_goes_back_where_it_was_opened()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToStarMap();
		// 160 coins: the bat upgrade takes 10, leaving 150, and the helmet takes the other 150,
		// leaving 0.
		Options.ForceCoinValue(160);
		run.Tap("MENU1_SHOP_BUTTON", 40).WaitFor("MenuGearState");
		Assert.True(run.Shows("Level 1 / 50"));
		// The rabbid on show leans 15 degrees forward.
		Transform rabbid = Main.m_menuScene.m_bgEntityEngine.m_entities.First(e => e != null && e.logic is UpgradeScreenRabbit).visualData.m_transform;
		// Turning up by the rabbid's rotation gives a vector whose y is the cosine of its tilt;
		// Acos in degrees must round to 15.
		Assert.Equal(15f, (float)Math.Acos((rabbid.rotation * Vector3.up).y) * Mathf.Rad2Deg, 0);
		run.Tap("Buy", 5);
		Assert.Equal(150, Options.s_coins);
		Assert.Equal(2, Options.stat_powerLevel);
		Assert.True(run.Shows("Level 2 / 50"));
		// The first helmet, BLING_1, is worn once bought.
		run.Tap("Helmets", 5).Tap("Octopus", 5).Tap("Buy", 5);
		Assert.Equal(0, Options.s_coins);
		Assert.Equal(GearId.BLING_1, RabbidItems.getPlayerSelectedHat());
		// The prefs must already hold bat level 2, BLING_1 and 0 coins while this run is still
		// open.
		Assert.Equal("2 BLING_1 0", Fresh.Run(typeof(ShopTests), nameof(SavedGear), run.Prefs));
		run.Tap("MENU_BACK", 40).WaitFor("SolarSystemsState");

		// The centre tap opens the shown system's missions; the shop opened from there must return
		// to mission select.
		run.Player.Tap(400, 255);
		run.WaitFor("MenuMissionsSelectState").Tap("MENU1_SHOP_BUTTON", 40).WaitFor("MenuGearState");
		run.Back(40).WaitFor("MenuMissionsSelectState");
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void After_a_mission_left_before_the_launch_the_shop_back_button_leaves_at_once()
	{
		if (Fresh.Outside(this)) return;
		// The launch hint of the first mission is up; the pause's exit button leaves to the menu.
		GameRun run = ToMissionFromSelect(new GameRun().ToMissionSelect()).Back(30);
		run.Player.Tap(20, 368);
		run.WaitFor("MenuMissionsSelectState", 120).Tap("MENU1_SHOP_BUTTON", 40).WaitFor("MenuGearState");
		run.Tap("MENU_BACK", 40).WaitFor("MenuMissionsSelectState", 1);
	}

	[Fact]
	public void A_coin_pack_is_credited_only_when_the_store_confirms_the_purchase_and_only_once()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun();
		// The listing is filled before the shop opens; without it the more-coins button is not
		// offered, as the next test shows.
		FillStoreListing();
		run.ToStarMap().Tap("MENU1_SHOP_BUTTON", 40).WaitFor("MenuGearState");
		run.Tap("SHOP_MORE_COINS_BUTTON", 5);
		Assert.Equal((int)GearType.COINS, GearShop.m_selectedCategory);
		// The store confirming with no purchase pending.
		InAppPurchasesManager.Instance.creditUser();
		Assert.Equal(0, Options.s_coins);

		run.Tap("Coin pack 3", 5).Tap("Buy", 30);
		// Buying only logs the request, and coins stay at 0 until creditUser confirms, which adds
		// 600 for pack 3.
		Assert.Contains("buyIAPProduct COINPACK_3 (unpaid, nothing credited)", HostServices.Calls);
		Assert.Equal(0, Options.s_coins);
		InAppPurchasesManager.Instance.creditUser();
		Assert.Equal(600, Options.s_coins);
		// A second confirmation of the same purchase.
		InAppPurchasesManager.Instance.creditUser();
		run.Player.Wait(5);
		// The repeat adds nothing: still 600 after the frames run.
		Assert.Equal(600, Options.s_coins);
	}

	[Fact]
	public void Without_a_store_listing_the_coins_tab_sells_nothing()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToStarMap().Tap("MENU1_SHOP_BUTTON", 40).WaitFor("MenuGearState");
		Assert.False(run.HasTouch("SHOP_MORE_COINS_BUTTON"));
		run.Tap("Coins", 5);
		Assert.True(run.Shows(Strings.get(StringID.SHOP_COINS_NOCONNECTION)));
		run.Tap("Buy", 5);
		// With no listing, the buy press must not reach the store at all.
		Assert.DoesNotContain(HostServices.Calls, c => c.StartsWith("buyIAPProduct"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void In_a_mission_a_boost_bought_with_coins_is_active_for_the_run()
	{
		if (Fresh.Outside(this)) return;
		// 100 coins: the rocket boost costs 20, leaving 80, and buying it closes the panel.
		GameRun run = ToMission(new GameRun().ToMissionSelect(), 100);
		run.Tap("MENU1_SHOP_BUTTON", 5);
		Assert.True(((GameState)Main.m_gameScene.state_game).m_boostPanel.IsShown);
		run.Tap("IGS_ITEM_BOOST_ROCKET1", 5).Tap("IGS_BUY_BUTTON", 5);
		Assert.Equal(80, Options.s_coins);
		Assert.True(ItemManager.Instance.isActive(ConsumableItemId.BOOST_ROCKET1));
		Assert.True(ItemManager.Instance.IsEffectActive(ConsumableItemEffectType.JetpackPower));
		Assert.False(((GameState)Main.m_gameScene.state_game).m_boostPanel.IsShown);
		// Held, the boosted jetpack burns fuel; let go, its flames go out.
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		// The drag launches the rabbid and the hold keeps the jetpack burning, so fuel must fall
		// below the player's full fuel.
		run.Player.Drag(380, 240, 600, 260, 8);
		run.Player.Hold(600, 200, 10);
		run.Player.Wait(2);
		Assert.True(rabbid.m_fuel < Options.getPlayerFuel());
		// After the hold ends, no particle system under the jetpack, inactive ones included, may
		// still be playing.
		Assert.DoesNotContain(rabbid.Jetpack.GetComponentsInChildren<ParticleSystem>(true), p => p.isPlaying);

		run.Tap("SYMBOL_RETRY", 30);
		// Retrying ends the boost's jetpack effect.
		Assert.False(ItemManager.Instance.IsEffectActive(ConsumableItemEffectType.JetpackPower));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void After_a_failed_mission_the_summary_opens_the_shop_and_back_returns_to_it()
	{
		if (Fresh.Outside(this)) return;
		// System 2 has the in-game shop: admin mode opens it. Hit to the left: lost in space.
		GameRun run = new GameRun(admin: true).ToMission(1, 0).ToPlay();
		// A drag to the left sends the rabbid into space, which fails the mission and leads to the
		// summary.
		run.Player.Drag(380, 240, 200, 260, 8);
		run.WaitFor("SummaryState", 400).Player.Wait(30);
		run.Tap("MENU1_SHOP_BUTTON", 30).WaitFor("InGameGearState");
		Assert.True(run.Shows("Level 1 / 50"));
		run.Back(30).WaitFor("SummaryState");
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void A_purchase_that_costs_more_coins_than_the_player_has_is_refused()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMissionSelect();
		// 9 coins is below the bat upgrade's cost of 10, so level and coins stay unchanged.
		Options.ForceCoinValue(9);
		run.Tap("MENU1_SHOP_BUTTON", 40).WaitFor("MenuGearState").Tap("Buy", 5);
		Assert.Equal(1, Options.stat_powerLevel);
		Assert.Equal(9, Options.s_coins);
		run.Back(40).WaitFor("MenuMissionsSelectState");

		ToMissionFromSelect(run);
		// In the mission the buy press is refused as well: the bat boost stays inactive, the coins
		// stay 9 and the panel stays open.
		run.Tap("MENU1_SHOP_BUTTON", 5).Tap("IGS_BUY_BUTTON", 5);
		Assert.False(ItemManager.Instance.isActive(ConsumableItemId.BOOST_BAT1));
		Assert.Equal(9, Options.s_coins);
		Assert.True(((GameState)Main.m_gameScene.state_game).m_boostPanel.IsShown);
	}

	[Fact]
	public void The_remote_price_list_read_at_start_sets_the_boost_and_refuel_prices()
	{
		if (Fresh.Outside(this)) return;
		// The price list is read through a file URL from prices.json beside this source file.
		GameRun run = new GameRun(prices: "file://" + Path.Combine(SourceDir(), "prices.json"));
		run.Player.Wait(2);
		Assert.NotNull(Main.s_prizesInformations);
		// The file's refuel prices and BOOST_BAT2 price replace the configured ones, which the
		// next test shows as 10, 20, 35, 50, 75.
		Assert.Equal(new List<int> { 5, 6, 7, 8, 9 }, GameDataBank.Instance.PrizesConfiguration.RefillFuelPrizes);
		Assert.Equal(40, GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(ConsumableItemId.BOOST_BAT2).Prize);

		ToMission(run.ToMissionSelect(), 100).Tap("MENU1_SHOP_BUTTON", 5);
		// With 100 coins the panel shows a price of 15, and buying takes it, leaving 85.
		Assert.True(run.Shows("15"));
		run.Tap("IGS_BUY_BUTTON", 5);
		Assert.Equal(85, Options.s_coins);
	}

	[Fact]
	public void A_price_list_that_cannot_be_read_leaves_the_prices_as_configured()
	{
		if (Fresh.Outside(this)) return;
		new GameRun(prices: "file://" + Path.Combine(SourceDir(), "no-such-prices.json")).Player.Wait(2);
		// A missing file leaves s_prizesInformations null and keeps the configured refuel prices
		// and the 20-coin bat boost, with no exceptions.
		Assert.Null(Main.s_prizesInformations);
		Assert.Equal(new List<int> { 10, 20, 35, 50, 75 }, GameDataBank.Instance.PrizesConfiguration.RefillFuelPrizes);
		Assert.Equal(20, GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(ConsumableItemId.BOOST_BAT1).Prize);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	/// <summary>From the mission select into the first mission, playing with that many coins, up to the launch.</summary>
	private static GameRun ToMission(GameRun run, int coins)
	{
		Options.ForceCoinValue(coins);
		return ToMissionFromSelect(run);
	}

	private static GameRun ToMissionFromSelect(GameRun run)
	{
		return run.Pick(0).ToPlay();
	}

	/// <summary>The coin packs as the host lists them once the store listing is loaded.</summary>
	private static void FillStoreListing()
	{
		// Replaces any listing with six packs, COINPACK_1 to COINPACK_6, each with Price 1 and a
		// label such as $3.99.
		GearShop.myIAP = new List<IAPProduct>();
		for (int i = 1; i <= 6; i++)
		{
			GearShop.myIAP.Add(new IAPProduct { key = "COINPACK_" + i, IapId = "coins" + i, FormatedPrize = "$" + i + ".99", Price = 1 });
		}
	}

	private static string SourceDir([CallerFilePath] string path = "")
	{
		// CallerFilePath fills in the calling source file's path, so this is the directory the
		// test file sits in.
		return Path.GetDirectoryName(path);
	}

	/// <summary>Read in a new start of the game on the prefs file: bat level, hat worn and coins.</summary>
	private static string SavedGear(string prefs)
	{
		new GameRun(prefs);
		// Joined as level, hat and coins, e.g. "2 BLING_1 0" after the gear test's purchases.
		return Options.stat_powerLevel + " " + RabbidItems.getPlayerSelectedHat() + " " + Options.s_coins;
	}
}
