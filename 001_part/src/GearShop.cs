using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gear shop screen, in the menu (MenuGearState) and in a mission (InGameGearState). Its three
/// categories list their items as rows, a page at a time: upgrades of the bat and the rocket pack
/// bought with coins, helmets bought with coins and worn, and the store's coin packs. Tapping a row
/// selects it and the rabbit shows it; the buy button buys it. Every action is a button.
/// </summary>
public static class GearShop
{
	/// <summary>The store's coin packs, filled by the host app once the store listing is loaded.</summary>
	public static List<IAPProduct> myIAP;
	public static MenuHeaderBar m_headerBar;
	/// <summary>The category shown, a GearType value: 0 upgrades, 1 helmets, 2 coins.</summary>
	public static int m_selectedCategory;

	private const int CATEGORY_COUNT = 3;
	private const int ROWS_PER_PAGE = 5;
	// Prices in coins: an upgrade from level n costs n times the first, every helmet the same.
	private const int UPGRADE_PRICE_PER_LEVEL = 10;
	private const int HAT_PRICE = 150;
	// TutorialImageState brings the shop into missions from this mission on.
	private const int SHOP_TUTORIAL_MISSION = 8;

	private static FEntityEngine m_entityEngine;
	private static FSpriteEngine m_shopSpriteEngine;
	private static FFontEngine m_fontEngine;
	private static CoinCounter m_coinCounter;
	private static UpgradeScreenRabbit m_rabbit;
	private static MenuButton[] m_categoryButtons = new MenuButton[CATEGORY_COUNT];
	private static MenuButton m_buyButton;
	private static List<GearItem> m_items = new List<GearItem>();
	// The store's product of each coin item, in the same order.
	private static List<IAPProduct> m_packs = new List<IAPProduct>();
	private static List<MenuButton> m_rows = new List<MenuButton>();
	private static List<MenuButton> m_pageButtons = new List<MenuButton>();
	private static int m_page;
	private static int m_selectedItem;
	private static int m_infoTextId = -1;
	private static int m_priceTextId = -1;

	/// <summary>The store's coin packs can be bought (the coin counters then offer them).</summary>
	public static bool IsShopActive()
	{
		return myIAP != null && myIAP.Count > 0;
	}

	public static bool IsInGameShopActive()
	{
		return Main.selectedSolarSystem > 0 || Main.selectedMission >= SHOP_TUTORIAL_MISSION;
	}

	public static void createShop(FEntityEngine entityEngine, FSpriteEngine coinSpriteEngine, FSpriteEngine headerSpriteEngine, FSpriteEngine shopSpriteEngine)
	{
		m_entityEngine = entityEngine;
		m_shopSpriteEngine = shopSpriteEngine;
		m_fontEngine = Main.m_fontEngineSmall;
		float scale = Main.m_globalSizeScale;

		m_headerBar = new MenuHeaderBar(Strings.get(StringID.GEAR), true, entityEngine, headerSpriteEngine, m_fontEngine);
		m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 10f * scale, Screen.height * 0.5f - 18f * scale), entityEngine, coinSpriteEngine, m_fontEngine, 0f, shopSpriteEngine);

		// The shop's rabbit wears what was bought, whatever the selected solar system plays.
		RabbidItems.loadBatPrefab(RabbidItems.getBatItemLevel(false));
		RabbidItems.loadRocketPackPrefab(RabbidItems.getRocketItemLevel(false));
		bool inMenu = Main.m_sceneManager.getCurrentScene() == Main.m_menuScene;
		// In a mission the game's entities wait paused, so the rabbit stands in place at once.
		m_rabbit = new UpgradeScreenRabbit(inMenu ? Main.m_menuScene.m_bgEntityEngine : Main.m_gameScene.m_gameEntityEngine, entityEngine, inMenu && Main.IsStateChanged());

		for (int i = 0; i < CATEGORY_COUNT; i++)
		{
			m_categoryButtons[i] = createButton(SpriteFrame.SHOP_CATEGORY_BUTTON_GREEN, new Vector2(-Screen.width * 0.5f + 70f * scale, (70f - 40f * i) * scale), Strings.get(StringID.SHOP_CATEGORY_UPGRADES + i));
		}
		m_buyButton = createButton(SpriteFrame.SHOP_BUY_UPGRADE_BUTTON, new Vector2(getListX(), -130f * scale), Strings.get(StringID.P_BUY));

		FlurryWin8.battingLVLEntering = FlurryWin8.battingLVLLeaving = Options.stat_powerLevel;
		FlurryWin8.propelerLVLEntering = FlurryWin8.propelerLVLLeaving = Options.stat_rocketLevel;
		AchievementManager.Instance.StartTimerTracker(AchievementManager.TrackingField.StayedInShopWithoutBuyingDuration, false, true);

		setActiveCategory(m_selectedCategory);
	}

	public static void setActiveCategory(int category)
	{
		m_selectedCategory = category;
		for (int i = 0; i < CATEGORY_COUNT; i++)
		{
			MenuButton button = m_categoryButtons[i];
			button.activeFrame = FrameData.get(i == category ? SpriteFrame.SHOP_CATEGORY_BUTTON_GREEN_SELECTED : SpriteFrame.SHOP_CATEGORY_BUTTON_GREEN);
			button.setFrame(button.activeFrame, false);
		}
		// A helmet tried on in the helmets category comes off.
		RabbidItems.loadHatPrefab(RabbidItems.getPlayerSelectedHat());
		m_rabbit.UpdateHat();
		listItems();
		m_selectedItem = 0;
		for (int i = 0; i < m_items.Count; i++)
		{
			if (m_items[i].id == RabbidItems.getPlayerSelectedHat())
			{
				m_selectedItem = i;
			}
		}
		showPage(m_selectedItem / ROWS_PER_PAGE);
	}

	/// <summary>Handles the taps of the shop's buttons; one action per tick.</summary>
	public static void updateShop()
	{
		for (int i = 0; i < CATEGORY_COUNT; i++)
		{
			if (m_categoryButtons[i].wasReleased)
			{
				setActiveCategory(i);
				return;
			}
		}
		for (int i = 0; i < m_pageButtons.Count; i++)
		{
			if (m_pageButtons[i].wasReleased)
			{
				showPage(i);
				return;
			}
		}
		for (int i = 0; i < m_rows.Count; i++)
		{
			if (m_rows[i].wasReleased)
			{
				selectItem(m_page * ROWS_PER_PAGE + i);
				return;
			}
		}
		if (m_buyButton.wasReleased)
		{
			buySelectedItem();
		}
	}

	public static void removeShop()
	{
		clearPage();
		for (int i = 0; i < CATEGORY_COUNT; i++)
		{
			m_categoryButtons[i].destroy();
		}
		m_buyButton.destroy();
		m_coinCounter.destroy();
		m_headerBar.destroy();
		m_rabbit.destroy();
		AchievementManager.Instance.StopTimerTracker(AchievementManager.TrackingField.StayedInShopWithoutBuyingDuration);

		// Back to what the rabbids wear outside the shop (a helmet may have been tried on).
		RabbidItems.loadBatPrefab(RabbidItems.getBatItemLevel(true));
		RabbidItems.loadRocketPackPrefab(RabbidItems.getRocketItemLevel(true));
		RabbidItems.loadHatPrefab(RabbidItems.getPlayerSelectedHat());
		m_selectedCategory = 0;
	}

	/// <summary>
	/// Pays a price in coins and reports the purchase; refused (false) when the player has fewer
	/// coins than the price.
	/// </summary>
	public static bool spendCoins(int price, string item)
	{
		if (Options.s_coins < price)
		{
			return false;
		}
		Options.SpendCoins(price);
		FlurryWin8.ItemID = item;
		FlurryWin8.softCurrencyValue = price;
		FlurryWin8.whereSpent = FlurryWin8.nextPage;
		FlurryWin8.softCurrencyBuyingCount++;
		FlurryWin8.logEvent_SECONDARY_STORE_PURCHASE();
		return true;
	}

	private static void listItems()
	{
		m_items.Clear();
		m_packs.Clear();
		switch ((GearType)m_selectedCategory)
		{
		case GearType.UPGRADE:
			m_items.Add(new GearItem(Strings.get("GEAR_BAT_" + (RabbidItems.getBatItemLevel(false) + 1)), getUpgradePrice(GearId.GEAR_BAT), SpriteFrame.GEAR_ICON_BAT, GearId.GEAR_BAT, GearType.UPGRADE));
			m_items.Add(new GearItem(Strings.get("GEAR_ROCKET_" + (RabbidItems.getRocketItemLevel(false) + 1)), getUpgradePrice(GearId.GEAR_ROCKET), SpriteFrame.GEAR_ICON_ROCKET, GearId.GEAR_ROCKET, GearType.UPGRADE));
			break;
		case GearType.HAT:
			m_items.Add(new GearItem(Strings.get(StringID.GEAR_BLING_NO_HAT), 0, SpriteFrame.GEAR_BLING_NO_HAT, GearId.BLING_NO_HAT, GearType.HAT));
			// The helmet frames follow the order of the hats.
			for (GearId hat = GearId.BLING_1; hat <= GearId.BLING_15; hat++)
			{
				m_items.Add(new GearItem(Strings.get("GEAR_" + hat), HAT_PRICE, SpriteFrame.SHOP_HELMET_ASSASSIN + (hat - GearId.BLING_1), hat, GearType.HAT));
			}
			break;
		case GearType.COINS:
			if (myIAP != null)
			{
				foreach (IAPProduct product in myIAP)
				{
					int coins = InAppPurchasesManager.getPackCoins(product.key);
					if (coins > 0)
					{
						m_items.Add(new GearItem(Strings.get("GEAR_" + product.key), product.FormatedPrize, EnumUtils.Str2Enum<SpriteFrame>("GEAR_" + product.key), GearId.GEAR_COINPACK, GearType.COINS, coins));
						m_packs.Add(product);
					}
				}
			}
			break;
		}
	}

	private static void showPage(int page)
	{
		clearPage();
		m_page = page;
		float scale = Main.m_globalSizeScale;
		for (int i = page * ROWS_PER_PAGE; i < m_items.Count && i < (page + 1) * ROWS_PER_PAGE; i++)
		{
			MenuButton row = createButton(SpriteFrame.SHOP_SCROLLER_LINE_BACKGROUND, new Vector2(getListX(), (105f - 34f * m_rows.Count) * scale), m_items[i].name);
			row.addImage(FrameData.get(m_items[i].icon), new Vector2(-70f * scale, 0f), 0.4f, 110);
			m_rows.Add(row);
		}
		// One numbered button per page when the items do not fit on one.
		int pageCount = (m_items.Count + ROWS_PER_PAGE - 1) / ROWS_PER_PAGE;
		for (int i = 0; pageCount > 1 && i < pageCount; i++)
		{
			m_pageButtons.Add(createButton(SpriteFrame.SHOP_SCROLLER_KNOB, new Vector2(getListX() + (i - (pageCount - 1) * 0.5f) * 36f * scale, -65f * scale), (i + 1).ToString()));
		}
		selectItem(m_selectedItem);
	}

	private static void clearPage()
	{
		foreach (MenuButton button in m_rows)
		{
			button.destroy();
		}
		foreach (MenuButton button in m_pageButtons)
		{
			button.destroy();
		}
		m_rows.Clear();
		m_pageButtons.Clear();
		removeText(ref m_infoTextId);
		removeText(ref m_priceTextId);
	}

	/// <summary>Marks the item, shows it on the rabbit and tells its level or price.</summary>
	private static void selectItem(int index)
	{
		m_selectedItem = index;
		for (int i = 0; i < m_rows.Count; i++)
		{
			m_rows[i].activeFrame = FrameData.get(m_page * ROWS_PER_PAGE + i == index ? SpriteFrame.SHOP_SCROLLER_LINE_BACKGROUND_SELECTED : SpriteFrame.SHOP_SCROLLER_LINE_BACKGROUND);
			m_rows[i].setFrame(m_rows[i].activeFrame, false);
		}
		removeText(ref m_infoTextId);
		removeText(ref m_priceTextId);
		string info;
		string price = string.Empty;
		bool canBuy = index < m_items.Count;
		if (!canBuy)
		{
			info = m_selectedCategory == (int)GearType.COINS ? Strings.get(StringID.SHOP_COINS_NOCONNECTION) : string.Empty;
		}
		else if (m_items[index].type == GearType.UPGRADE)
		{
			bool bat = m_items[index].id == GearId.GEAR_BAT;
			int level = bat ? Options.stat_powerLevel : Options.stat_rocketLevel;
			info = replaceFirst(replaceFirst(Strings.get(StringID.SHOP_UPGRADES_LEVEL_TOTAL), level.ToString()), getMaxLevel(bat).ToString());
			canBuy = level < getMaxLevel(bat);
			price = canBuy ? m_items[index].prize.ToString() : string.Empty;
			if (bat)
			{
				m_rabbit.switchBatItem();
			}
			else
			{
				m_rabbit.switchRocketPackItem();
			}
		}
		else if (m_items[index].type == GearType.HAT)
		{
			GearId hat = m_items[index].id;
			canBuy = !isHatOwned(hat);
			info = canBuy ? string.Empty : Strings.get(StringID.SHOP_ITEM_IN_STOCK);
			price = canBuy ? m_items[index].prize.ToString() : string.Empty;
			// An owned helmet is worn at once; another one is only tried on, darkened.
			if (!canBuy)
			{
				RabbidItems.setPlayerSelectedHat(hat);
			}
			RabbidItems.loadHatPrefab(hat);
			m_rabbit.UpdateHat(canBuy);
		}
		else
		{
			info = m_items[index].quantity.ToString();
			price = m_items[index].formatedPrize;
		}
		float scale = Main.m_globalSizeScale;
		if (info.Length > 0)
		{
			m_infoTextId = m_fontEngine.createString(info, new Vector2(getListX(), -88f * scale), scale, FAlign.CENTER, FAlign.CENTER);
		}
		if (price.Length > 0)
		{
			m_priceTextId = m_fontEngine.createDropShadowString(price, new Vector2(getListX(), -106f * scale), scale, Colors.coinCounterText, FAlign.CENTER, FAlign.CENTER);
		}
		m_buyButton.setActive(canBuy, true);
	}

	private static void buySelectedItem()
	{
		GearItem item = m_items[m_selectedItem];
		if (item.type == GearType.COINS)
		{
			// The store's answer comes later, from the host: InAppPurchasesManager.creditUser.
			InAppPurchasesManager.Instance.buy(m_packs[m_selectedItem]);
			return;
		}
		if (!spendCoins((int)item.prize, item.id.ToString()))
		{
			m_coinCounter.wobble();
			return;
		}
		FlurryWin8.totalCoinsSpentInShop += (int)item.prize;
		FlurryWin8.numItemBought++;
		AchievementManager.Instance.ResetTimerTracker(AchievementManager.TrackingField.StayedInShopWithoutBuyingDuration);
		if (item.id == GearId.GEAR_BAT)
		{
			Options.stat_powerLevel++;
			FlurryWin8.battingLVLLeaving = Options.stat_powerLevel;
			AchievementManager.Instance.TrackField(AchievementManager.TrackingField.BatUpgradeLevel, Options.stat_powerLevel);
			RabbidItems.loadBatPrefab(RabbidItems.getBatItemLevel(false));
		}
		else if (item.id == GearId.GEAR_ROCKET)
		{
			Options.stat_rocketLevel++;
			FlurryWin8.propelerLVLLeaving = Options.stat_rocketLevel;
			AchievementManager.Instance.TrackField(AchievementManager.TrackingField.JetpackUpgradeLevel, Options.stat_rocketLevel);
			RabbidItems.loadRocketPackPrefab(RabbidItems.getRocketItemLevel(false));
		}
		else
		{
			PlayerPrefs.SetInt("hatBought_" + item.id, 1);
			AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.BoughtHelmetCount, 1f, false);
		}
		Options.save();
		// The rows show the new look, level and price.
		listItems();
		showPage(m_page);
	}

	private static MenuButton createButton(SpriteFrame frame, Vector2 position, string text)
	{
		MenuButton button = new MenuButton(FrameData.get(frame), position, 0.5f, m_entityEngine, m_shopSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		button.setOrder(100);
		m_fontEngine.setStringColor(button.addText(text, Vector2.zero, Main.m_globalSizeScale, m_fontEngine), Colors.menuGreenTextDark);
		return button;
	}

	private static void removeText(ref int textId)
	{
		if (textId >= 0)
		{
			m_fontEngine.removeStringWithAnchor(textId);
		}
		textId = -1;
	}

	// The item list's column, right of the rabbit.
	private static float getListX()
	{
		return Screen.width * 0.5f - 130f * Main.m_globalSizeScale;
	}

	private static int getMaxLevel(bool bat)
	{
		return bat ? (int)GameDataBank.Instance.BatConfiguration.BatMaxLevel : GameDataBank.Instance.JetpackConfiguration.JetPackMaxLevel;
	}

	private static int getUpgradePrice(GearId id)
	{
		return UPGRADE_PRICE_PER_LEVEL * (id == GearId.GEAR_BAT ? Options.stat_powerLevel : Options.stat_rocketLevel);
	}

	private static bool isHatOwned(GearId hat)
	{
		return hat == GearId.BLING_NO_HAT || PlayerPrefs.GetInt("hatBought_" + hat) == 1;
	}

	private static string replaceFirst(string text, string value)
	{
		int at = text.IndexOf("%s");
		return at < 0 ? text : text.Substring(0, at) + value + text.Substring(at + 2);
	}
}
