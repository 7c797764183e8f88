/*
 * Static store for player settings, upgrade stats, coins, gameplay tuning values and FlurryWin8
 * tracking counters, kept in Unity PlayerPrefs under fixed string keys. save writes every field
 * and the "optionsSaved" flag. load reads the fields back only when that flag is 1; otherwise it
 * calls setDefaults, which itself calls save. The getter methods map upgrade levels linearly onto
 * gameplay ranges. Coins are private and change only through AddCoins, SpendCoins and
 * ForceCoinValue, with s_coins for reading.
 */
using UnityEngine;
using System.Text;

public static class Options
{
    /// <summary>
    /// Written as "optionsVersion" by save. load does not read it back.
    /// </summary>
    const int OPTIONS_VERSION = 1;

    // properties
    public static bool pref_soundsOn = false;

    public static bool pref_musicOn;

    private static bool s_pref_parentalLock;
    public static bool ParentalLock
    {
        get
        {
            return s_pref_parentalLock;
        }
        set
        {
            s_pref_parentalLock = value;
        }
    }

    public static int stat_starCount;
    public static int stat_fuelLevel;
    public static int stat_rocketLevel;
    public static int stat_powerLevel;
    /// <summary>
    /// Private so that every change goes through the currency methods below.
    /// </summary>
    private static int stat_coins;
    public static int stat_totalAirmiles;

    // counter for notifications about upgrades or bad configuration having pyros
    public static int pref_upgradeNotifCounter;

    // tracking
    public static int tracking_shop_boughtBoostCount;

    // rotation bar velocity
    public static float a_rotMin;
    /// <summary>
    /// a_rotMin..a_rotMax is the output range of getPlayerBatSpin. setAdminDefaults fills it with
    /// 0.5..1.1 when the values are 0.
    /// </summary>
    public static float a_rotMax;

    // bat fep
    public static float a_batExtraBoostMin;
    /// <summary>
    /// Output range of getExtraBatBoost. setAdminDefaults always resets it to 0..0.2.
    /// </summary>
    public static float a_batExtraBoostMax;

    // boost costs
    public static float a_boostIdleConsumption;
    /// <summary>
    /// Filled by setAdminDefaults only when 0. This file does not read either consumption value.
    /// </summary>
    public static float a_boostConsumption;

    private static bool s_hasRatedApplication;
    public static bool HasRatedApplication
    {
        get
        {
            return s_hasRatedApplication;
        }
        set
        {
            s_hasRatedApplication = value;
        }
    }

    private static int s_refusedApplicationRatingCount;
    public static int RefusedApplicationRatingCount
    {
        get
        {
            return s_refusedApplicationRatingCount;
        }
        set
        {
            s_refusedApplicationRatingCount = value;
        }
    }

    /// <summary>
    /// Only zero values of the rotation and boost consumption fields are replaced, so nonzero
    /// values set elsewhere survive. The bat extra boost range is overwritten on every call.
    /// </summary>
    public static void setAdminDefaults()
    {
        // default values
        if (a_rotMin == 0)
        {
            a_rotMin = 0.5f;
        }
        if (a_rotMax == 0)
        {
            a_rotMax = 1.1f;
        }


        // pikku juttu
        a_batExtraBoostMax = 0.2f;
        a_batExtraBoostMin = 0f;
        if (a_boostIdleConsumption == 0)
        {
            a_boostIdleConsumption = 0f;
        }
        if (a_boostConsumption == 0)
        {
            a_boostConsumption = 0.2f;
        }
    }

    public static void save()
    {
        // load checks this flag to tell whether saved data exists.
        PlayerPrefs.SetInt("optionsSaved", 1);

        PlayerPrefs.SetInt("optionsVersion", OPTIONS_VERSION);

        PlayerPrefs.SetInt("pref_soundsOn", pref_soundsOn ? 1 : 0);
        PlayerPrefs.SetInt("pref_musicOn", pref_musicOn ? 1 : 0);
        // Booleans are stored as 1 or 0 ints.
        PlayerPrefs.SetInt("pref_parentalLock", s_pref_parentalLock ? 1 : 0);
        PlayerPrefs.SetInt("pref_hasRatedApplication", s_hasRatedApplication ? 1 : 0);
        PlayerPrefs.SetInt("pref_refusedApplicationRatingCount", s_refusedApplicationRatingCount);

        PlayerPrefs.SetInt("stat_fuelLevel", stat_fuelLevel);
        PlayerPrefs.SetInt("stat_rocketLevel", stat_rocketLevel);
        PlayerPrefs.SetInt("stat_powerLevel", stat_powerLevel);
        PlayerPrefs.SetInt("stat_starCount", stat_starCount);
        // Also persists menu selections held in Main. The selected mission goes under
        // "LastMission".
        PlayerPrefs.SetInt("selectedSolarSystem", Main.selectedSolarSystem);
        PlayerPrefs.SetInt("stat_coins", stat_coins);
        PlayerPrefs.SetInt("stat_totalAirmiles", stat_totalAirmiles);

        // tracking
        PlayerPrefs.SetInt("tracking_shop_boughtBoostCount", tracking_shop_boughtBoostCount);
        PlayerPrefs.SetInt("SessionId", FlurryWin8.SessionId);
        // TimeSpans are stored as their ToString text, and load turns them back with
        // TimeSpan.Parse.
        PlayerPrefs.SetString("totalTimePlayed", FlurryWin8.totalTimePlayed.ToString());
        PlayerPrefs.SetString("totalLevelsTime", FlurryWin8.totalLevelsTime.ToString());
        PlayerPrefs.SetString("totalShopTime", FlurryWin8.totalShopTime.ToString());
        PlayerPrefs.SetString("totalMenuTime", FlurryWin8.totalMenuTime.ToString());
        PlayerPrefs.SetInt("LastMission", Main.selectedMission);
        PlayerPrefs.SetInt("SoftCurrencyBuyingCount", FlurryWin8.softCurrencyBuyingCount);
        PlayerPrefs.SetInt("numOfAchievements", FlurryWin8.numOfAchievements);
        PlayerPrefs.SetFloat("totalHardMoneySpent", FlurryWin8.totalHardMoneySpent);
        PlayerPrefs.SetInt("numStoreVisit", FlurryWin8.numStoreVisit);

        // apply changes
        PlayerPrefs.Save();
    }

    public static void load()
    {
        setAdminDefaults();

        // GetInt returns 0 for a missing key, so a fresh install takes the setDefaults branch.
        if (PlayerPrefs.GetInt("optionsSaved") == 1)
        {
            setAdminDefaults();
            // Any stored value above 0 reads back as true.
            pref_soundsOn = PlayerPrefs.GetInt("pref_soundsOn") > 0 ? true : false;
            pref_musicOn = PlayerPrefs.GetInt("pref_musicOn") > 0 ? true : false;
            s_pref_parentalLock = PlayerPrefs.GetInt("pref_parentalLock") > 0 ? true : false;
            s_hasRatedApplication = PlayerPrefs.GetInt("pref_hasRatedApplication") > 0 ? true : false;
            s_refusedApplicationRatingCount = PlayerPrefs.GetInt("pref_refusedApplicationRatingCount");

            stat_fuelLevel = PlayerPrefs.GetInt("stat_fuelLevel");
            stat_rocketLevel = PlayerPrefs.GetInt("stat_rocketLevel");
            stat_powerLevel = PlayerPrefs.GetInt("stat_powerLevel");
            stat_starCount = PlayerPrefs.GetInt("stat_starCount");
            Main.selectedSolarSystem = PlayerPrefs.GetInt("selectedSolarSystem");
            stat_coins = PlayerPrefs.GetInt("stat_coins");
            stat_totalAirmiles = PlayerPrefs.GetInt("stat_totalAirmiles");

            // tracking
            tracking_shop_boughtBoostCount = PlayerPrefs.GetInt("tracking_shop_boughtBoostCount");
            FlurryWin8.SessionId = PlayerPrefs.GetInt("SessionId", 0);
            // The "0" fallback parses as a zero TimeSpan when the key is missing.
            FlurryWin8.totalTimePlayed = System.TimeSpan.Parse(PlayerPrefs.GetString("totalTimePlayed", "0"));
            FlurryWin8.totalLevelsTime = System.TimeSpan.Parse(PlayerPrefs.GetString("totalLevelsTime", "0"));
            FlurryWin8.totalShopTime = System.TimeSpan.Parse(PlayerPrefs.GetString("totalShopTime", "0"));
            FlurryWin8.totalMenuTime = System.TimeSpan.Parse(PlayerPrefs.GetString("totalMenuTime", "0"));
            // The saved selected mission is restored into FlurryWin8.LastMission, not into
            // Main.selectedMission.
            FlurryWin8.LastMission = PlayerPrefs.GetInt("LastMission",0);    
            FlurryWin8.softCurrencyBuyingCount = PlayerPrefs.GetInt("SoftCurrencyBuyingCount",0);
            FlurryWin8.numOfAchievements = PlayerPrefs.GetInt("numOfAchievements", 0);
            FlurryWin8.totalHardMoneySpent = PlayerPrefs.GetFloat("totalHardMoneySpent", 0);
            FlurryWin8.numStoreVisit = PlayerPrefs.GetInt("numStoreVisit", 0);
        }
        else
        {
            // setDefaults saves, so after the first run the optionsSaved flag is 1 and later loads
            // take the branch above.
            setDefaults();
        }

        // turn off upgrade notification always when loading the game. So it can be turned on if the user uses the game during one session
        PlayerPrefs.SetInt("UpgradeReminderShown", 1);
        // 15 times notification is shown, so on 16. launch the notification is shown. After that no.
        pref_upgradeNotifCounter = 15;

        // Runs after both branches, so after load stat_fuelLevel is 1 whatever value was stored.
        stat_fuelLevel = 1;
    }

    public static void reset()
    {
        // Removes every PlayerPrefs key, including race times and optionsSaved, so the next load
        // falls back to setDefaults. The static fields in memory keep their current values.
        PlayerPrefs.DeleteAll();
    }

    public static float getPlayerFuel()
    {
        // Per the trailing comment, the fuel level's position within 0..50 is a 0..1 fraction.
        // That fraction maps linearly from Config.startFuelMinMax.x to .y; for example, 0.5 with x
        // = 10 and y = 30 gives 20.
        float fuel = ToolBox.getPositionBetween(stat_fuelLevel, 0, 50f); // 0...1
        float range = Config.startFuelMinMax.y - Config.startFuelMinMax.x;

        float correctedFuel = Config.startFuelMinMax.x + range * fuel;

        // fourth mission of the first solar system
        if (Main.selectedSolarSystem == 0 && Main.selectedMission == 3)
        {
            // Mission index 3 of solar system 0 gets half fuel, so 20 becomes 10.
            correctedFuel *= 0.5f;
        }

        return correctedFuel;
    }

    public static float getPlayerPower()
    {
        // The power level is capped by the current solar system's MaxBatLevel, divided by
        // BatMaxLevel, and interpolated between BatForceMin and BatForceMax. For example, level 8
        // with cap 5 and BatMaxLevel 10 gives 0.5, the midpoint force.
        float wattage = Mathf.Min(stat_powerLevel, GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].MaxBatLevel);
        float proportion = wattage / GameDataBank.Instance.BatConfiguration.BatMaxLevel;
        return GameDataBank.Instance.BatConfiguration.BatForceMin + (GameDataBank.Instance.BatConfiguration.BatForceMax - GameDataBank.Instance.BatConfiguration.BatForceMin) * proportion;
    }

    public static float getExtraBatBoost()
    {
        float proportion = ToolBox.getPositionBetween(stat_powerLevel, 0, 50f); // 0...1
        float range = a_batExtraBoostMax - a_batExtraBoostMin;

        // With the values setAdminDefaults writes, this returns 0..0.2; a 0.5 fraction gives 0.1.
        return a_batExtraBoostMin + range * proportion;
    }

    public static float getPlayerBatSpin()
    {
        float boost = ToolBox.getPositionBetween(stat_powerLevel, 0, 50f); // 0...1
        float range = a_rotMax - a_rotMin;

        // With defaults 0.5..1.1, a 0.5 fraction gives 0.5 + 0.6 * 0.5 = 0.8.
        return a_rotMin + range * boost;
    }

    public static float getPlayerRocketLevel()
    {
        // Returns the raw integer level as a float, with no scaling.
        return stat_rocketLevel;
    }

    public static int getBestRaceTimeForLevel(int levelNum)
    {
        // Keyed by "RaceTime" plus the level number. Returns 0 when no time has been stored.
        return PlayerPrefs.GetInt("RaceTime" + levelNum);
    }

    public static void setBestRaceTimeForLevel(int time, int levelNum)
    {
        PlayerPrefs.SetInt("RaceTime" + levelNum, time);
        // Saved immediately, unlike the other fields, which wait for save.
        PlayerPrefs.Save();
    }

    public static void setDefaults()
    {
        setAdminDefaults();

        stat_fuelLevel = 1;
        stat_powerLevel = 1;
        stat_rocketLevel = 1;
        stat_starCount = 0;
        stat_coins = 0;
        pref_soundsOn = true;
        pref_musicOn = true;
        s_pref_parentalLock = false;
        s_hasRatedApplication = false;
        s_refusedApplicationRatingCount = 0;
        // Also resets the equipped bat, rocket and hat through RabbidItems.
        RabbidItems.setPlayerSelectedBat(GearId.GEAR_BAT);
        RabbidItems.setPlayerSelectedRocket(GearId.GEAR_ROCKET);
        RabbidItems.setPlayerSelectedHat(GearId.BLING_NO_HAT);

        // tracking
        tracking_shop_boughtBoostCount = 0;

        FlurryWin8.SessionId = 0;
        FlurryWin8.totalTimePlayed = System.TimeSpan.Zero;
        FlurryWin8.totalLevelsTime = System.TimeSpan.Zero;
        FlurryWin8.totalShopTime = System.TimeSpan.Zero;
        FlurryWin8.totalMenuTime = System.TimeSpan.Zero;
        FlurryWin8.LastMission = 0;
        FlurryWin8.softCurrencyBuyingCount = 0;
        FlurryWin8.numOfAchievements = 0;
        FlurryWin8.totalHardMoneySpent = 0;
        FlurryWin8.numStoreVisit = 0;

        // Writes the defaults and sets optionsSaved, so this branch runs only once per install
        // unless reset clears the keys.
        save();
        FDebug.Log("Resetting Player Preferences");
    }

    #region Cuurency - DRAGT #000400
    /// <summary>
    /// Adds hard currency Option class member - COINS
    /// </summary>
    /// <param name="p_coinToAdd">Coin amount to be added</param>
    /// <param name="p_countAsCollected"><code>True</code> if this new coins are counted as collected. Otherwise they become part of <code>BoughtCoinCount</code></param>
    /// <param name="p_countAsBougth">NOT the same a CountAsCollected</param>
    public static void AddCoins(int p_coinToAdd, bool p_countAsCollected = true, bool p_countAsBougth = false)
    {
            // The two flags are independent: coins can count as collected, as bought, as both, or
            // as neither. Only the total changes in every case.
            stat_coins += p_coinToAdd;

            if (p_countAsCollected)
            {
                // The trailing false is passed the same way for both tracking fields.
                AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.CollectedCoins, p_coinToAdd, false);
            }
            if (p_countAsBougth)
            {
                AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.BoughtCoinCount, p_coinToAdd, false);
            }
    }

    /// <summary>
    /// Reduce coins, never below zero
    /// </summary>
    /// <param name="p_cointToRemove">Coin amout to be removed</param>
    public static void SpendCoins(int p_cointToRemove)
    {
        // Clamps at zero, for example 5 coins minus 8 leaves 0.
        stat_coins -= p_cointToRemove;
        if (stat_coins < 0)
        {
            stat_coins = 0;
        }
    }

    /// <summary>
    /// Sets coins to a given amount
    /// </summary>
    /// <param name="p_coinCount">New coin value</param>
    public static void ForceCoinValue(int p_coinCount)
    {
        // Assigns the value as given, with no clamp and no tracking.
        stat_coins = p_coinCount;
    }
    #endregion

    /// <summary>
    /// Read-only view of the private coin count.
    /// </summary>
    public static int s_coins
    {
        get { return stat_coins; }
    }
}
