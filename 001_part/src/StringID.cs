/// <summary>
/// Gives every piece of user-facing text an integer key, covering menus, shop, gear, maps, planets,
/// missions, tutorials, achievements, leaderboards, popups and platform messages. Each member has
/// an explicit value, and the values run 0 to 563 without a gap or a repeat, in blocks grouped by
/// screen or feature. Because the numbers are written out, moving a line changes no value. A member
/// added without a number takes the previous value plus one. Anywhere but after the last entry,
/// that equals the next member's number, and C# accepts the duplicate silently, so the two names
/// become one key.
/// </summary>
public enum StringID {
	// menu 0-12

	RABBIDS_NAME                        =  0	,
	RABBIDS_GAME_NAME                   =  1	,
	PLAY                                =  2	,
	UPGRADE                             =  3	,
	NEWS                                =  4	,
	OPTIONS                             =  5	,
	PAUSED                              =  6	,
	RESUME                              =  7	,
	EXIT                                =  8	,
	HIGHSCORES                          =  9	,
	OK                                  = 10	,
	GEAR                                = 11	,
	QUIT                                = 12	,
	
	/// <summary>
	/// THROW_AGAIN takes 13, just past the 0-12 menu block and just before the popup block at 14,
	/// so neither block can grow without renumbering.
	/// </summary>
	THROW_AGAIN                         = 13	,
	
	// Popups
	P_RACEMODE_LOCKED_TITLE             = 14	,
	/// <summary>
	/// Each locked or no-connection popup here is a title followed by its text at title plus one,
	/// e.g. P_RACEMODE_LOCKED_TITLE 14 then P_RACEMODE_LOCKED_TEXT 15.
	/// </summary>
	P_RACEMODE_LOCKED_TEXT              = 15	,
	NEWS_NOCONNECTION_TITLE             = 16	,
	/// <summary>
	/// This text pairs with NEWS_NOCONNECTION_TITLE at 16 even though the two names start
	/// differently, so search for both spellings when changing the pair.
	/// </summary>
	NEW_NOCONNECTION_TEXT               = 17	,
	
	
	// Shop text
	SHOP_CATEGORY_UPGRADES              = 18	,
	SHOP_CATEGORY_HELMETS               = 19	,
	SHOP_CATEGORY_COINS                 = 20	,
	SHOP_ITEM_IN_STOCK                  = 21	,
	/// <summary>
	/// SHOP_UPGRADES_LEVEL and SHOP_UPGRADES_LEVEL_TOTAL sit at 22 and 23, one after the other.
	/// </summary>
	SHOP_UPGRADES_LEVEL                 = 22	,
	SHOP_UPGRADES_LEVEL_TOTAL           = 23	,
	SHOP_COINS_FREE                     = 24	,
	
	/// <summary>
	/// TITLE_NEWS at 25 stands alone between the shop block and the gear block.
	/// </summary>
	TITLE_NEWS                          = 25	,
	
	// gear
	
	GEAR_BLING_NO_HAT                   = 26	,
	GEAR_BLING_1                        = 27,
	GEAR_BLING_2                        = 28,
	GEAR_BLING_3                        = 29,
	GEAR_BLING_4                        = 30,
	GEAR_BLING_5                        = 31,
	GEAR_BLING_6                        = 32,
	GEAR_BLING_7                        = 33,
	GEAR_BLING_8                        = 34,
	GEAR_BLING_9                        = 35,
	GEAR_BLING_10                       = 36,
	GEAR_BLING_11                       = 37,
	GEAR_BLING_12                       = 38,
	GEAR_BLING_13                       = 39,
	GEAR_BLING_14                       = 40,
	GEAR_BLING_15	                    = 41,
	
	/// <summary>
	/// GEAR_BAT_n equals 41 + n for n from 1 to 10, e.g. GEAR_BAT_10 is 51.
	/// </summary>
	GEAR_BAT_1                          = 42,
	GEAR_BAT_2                          = 43,
	GEAR_BAT_3                          = 44,
	GEAR_BAT_4                          = 45,
	GEAR_BAT_5                          = 46,
	GEAR_BAT_6                          = 47,
	GEAR_BAT_7                          = 48,
	GEAR_BAT_8                          = 49,
	GEAR_BAT_9                          = 50,
	GEAR_BAT_10	                        = 51,

	/// <summary>
	/// GEAR_INFO_LOCKED takes 52 between the bat and rocket runs, so the rocket offset is one
	/// higher than a plain continuation of the bats would give.
	/// </summary>
	GEAR_INFO_LOCKED                    = 52,
	
	/// <summary>
	/// GEAR_ROCKET_n equals 52 + n for n from 1 to 10, e.g. GEAR_ROCKET_1 is 53 and GEAR_ROCKET_10
	/// is 62.
	/// </summary>
	GEAR_ROCKET_1                       = 53,
	GEAR_ROCKET_2                       = 54,
	GEAR_ROCKET_3                       = 55,
	GEAR_ROCKET_4                       = 56,
	GEAR_ROCKET_5                       = 57,
	GEAR_ROCKET_6                       = 58,
	GEAR_ROCKET_7                       = 59,
	GEAR_ROCKET_8                       = 60,
	GEAR_ROCKET_9                       = 61,
	GEAR_ROCKET_10	                    = 62,
	
	/// <summary>
	/// GEAR_COINPACK_n equals 62 + n only for packs 1 to 5, i.e. 63 to 67.
	/// </summary>
	GEAR_COINPACK_1                     = 63,
	GEAR_COINPACK_2                     = 64,
	GEAR_COINPACK_3                     = 65,
	GEAR_COINPACK_4                     = 66,
	GEAR_COINPACK_5                     = 67,
	GEAR_COINPACK_DESCRIPTION           = 68,
	/// <summary>
	/// GEAR_COINPACK_6 is 69, not 68, because GEAR_COINPACK_DESCRIPTION takes 68, so the 62 + n
	/// offset of the first five packs does not reach it.
	/// </summary>
	GEAR_COINPACK_6	                    = 69,
	
	
	/// <summary>
	/// These coin-shortage popup entries run 70 to 73 and are followed by the buy-popup entries at
	/// 74 to 80.
	/// </summary>
	P_NOT_ENOUGH_COINS                  = 70,
	P_GET_MORE_COINS                    = 71,
	P_GET_COINS                         = 72,
	P_NOT_NOW                           = 73,
	
	P_BUY                               = 74,
	P_CANCEL                            = 75,
	P_BUY_THIS_HAT_FOR_X_COINS          = 76,
	P_UPGRADE_TO_UNLOCK                 = 77,
	P_UPGRADE_VISUAL_ROCKET             = 78,
	P_UPGRADE_VISUAL_BAT                = 79,
	SHOP_UPGRADE_BUY_BUTTON             = 80,
	
	/// <summary>
	/// SHOP_COINS_NOCONNECTION at 81 is kept apart from the earlier NEWS_NOCONNECTION pair at 16
	/// and 17.
	/// </summary>
	SHOP_COINS_NOCONNECTION				= 81,

	SHOP_POWERUP        	        	= 82,
	SHOP_IAP_RESTRICTED        	        = 83,

	/// <summary>
	/// The three BOOST_ entries take 84, 85 and 86.
	/// </summary>
	BOOST_ROCKET						= 84,
	BOOST_FUEL							= 85,
	BOOST_BAT 							= 86,

	/// <summary>
	/// Titles run 87 to 96 and descriptions 97 to 106 in the same item order, so each description
	/// is its title plus 10, e.g. IGS_ITEM_COIN_MAGNET_TITLE 95 pairs with
	/// IGS_ITEM_COIN_MAGNET_DESCRIPTION 105.
	/// </summary>
	IGS_ITEM_BOOST_BAT1_TITLE							= 87,
	IGS_ITEM_BOOST_BAT2_TITLE							= 88,
	IGS_ITEM_BOOST_ROCKET1_TITLE						= 89,
	IGS_ITEM_BOOST_ROCKET2_TITLE						= 90,
	IGS_ITEM_BOOST_COIN_VALUE1_TITLE					= 91,
	IGS_ITEM_BOOST_COIN_VALUE2_TITLE					= 92,
	IGS_ITEM_BIG_FUEL_ORBS_TITLE						= 93,
	IGS_ITEM_INFLATED_DUCK_TITLE						= 94,
	IGS_ITEM_COIN_MAGNET_TITLE							= 95,
	IGS_ITEM_BLACK_HOLE_TITLE							= 96,
	IGS_ITEM_BOOST_BAT1_DESCRIPTION						= 97,
	IGS_ITEM_BOOST_BAT2_DESCRIPTION						= 98,
	IGS_ITEM_BOOST_ROCKET1_DESCRIPTION					= 99,
	IGS_ITEM_BOOST_ROCKET2_DESCRIPTION					= 100,
	IGS_ITEM_BOOST_COIN_VALUE1_DESCRIPTION				= 101,
	IGS_ITEM_BOOST_COIN_VALUE2_DESCRIPTION				= 102,
	IGS_ITEM_BIG_FUEL_ORBS_DESCRIPTION					= 103,
	IGS_ITEM_INFLATED_DUCK_DESCRIPTION					= 104,
	IGS_ITEM_COIN_MAGNET_DESCRIPTION					= 105,
	IGS_ITEM_BLACK_HOLE_DESCRIPTION						= 106,

//MAPS 107-119
	
	SOLAR_SYSTEM_1 		= 107,
    SOLAR_SYSTEM_2 		= 108,
	SOLAR_SYSTEM_3 		= 109,
	SOLAR_SYSTEM_4 		= 110,
	SOLAR_SYSTEM_5 		= 111,
	SOLAR_SYSTEM_6 		= 112,
	SOLAR_SYSTEM_7 		= 113,
	SOLAR_SYSTEM_8 		= 114,
	SOLAR_SYSTEM_9 		= 115,
	SOLAR_SYSTEM_10 	= 116,
	SOLAR_SYSTEM_11 	= 117,
	SOLAR_SYSTEM_12 	= 118,
	SOLAR_SYSTEM_NEXT 	= 119,
	
//WORLD popup 120-122
	
	WORLD_LOCKED 	= 120,
	WORLD_PAY_TO_UNLOCK 	= 121,
	REQUIRED = 122,
	
//PLANET NAMES 123-188

	PLANET_TERRA 		= 123,
	PLANET_LUNA 		= 124,
	PLANET_ZIGBIT       = 125,
	PLANET_CRACKLY  	= 126,
	PLANET_HUBBLA  		= 127,
	PLANET_SAHARA   	= 128,
	PLANET_ZPUTNIK  	= 129,
	PLANET_BOLT 		= 130,
	PLANET_ENDO 		= 131,
	PLANET_MINI 		= 132,
	PLANET_BLINI        = 133,
	PLANET_WINNIE   	= 134,
	PLANET_SOL      	= 135,
	PLANET_MARS     	= 136,
	PLANET_VENUS    	= 137,
	PLANET_OVUM     	= 138,
	PLANET_BATAV    	= 139,
	PLANET_CACKLE   	= 140,
	PLANET_PIKE     	= 141,
	PLANET_SMILEY       = 142,
	PLANET_BLAST        = 143,
	PLANET_PELLET   	= 144,
	PLANET_RUBEUS   	= 145,
	PLANET_STONE        = 146,
	PLANET_ROCK     	= 147,
	PLANET_PEBBLE       = 148,
	PLANET_BOULDER      = 149,
	PLANET_FERRUM       = 150,
	PLANET_MOUND        = 151,
	PLANET_DIRT     	= 152,
	PLANET_RUBBLE       = 153,
	PLANET_MUTANT   	= 154,
	PLANET_SUNWAN       = 155,
	PLANET_SUNTOO   	= 156,
	PLANET_DAMIA     	= 157,
	PLANET_PYRAMID      = 158,
	PLANET_PLAINS   	= 159,
	PLANET_RUBA        	= 160,
	PLANET_FANTASK  	= 161,
	PLANET_STACEY       = 162,
	PLANET_MINDY   	 	= 163,
	PLANET_ALEX     	= 164,
	PLANET_BEN      	= 165,
	PLANET_BALBOA   	= 166,
	PLANET_MALIK    	= 167,
	PLANET_RUBIN    	= 168,
	PLANET_RIMA     	= 169,
	PLANET_GREENVILLE   = 170,
	PLANET_DAXIS     	= 171,
	PLANET_MOOMOO   	= 172,
	PLANET_TINY  		= 173,
	PLANET_SKYSTAR  	= 174,
	PLANET_LEO      	= 175,
	PLANET_WOLF     	= 176,
	PLANET_RAM      	= 177,
	PLANET_WONKEY       = 178,
	PLANET_BOBBLE   	= 179,
	PLANET_STASIS       = 180,
	PLANET_CASEUS   	= 181,
	PLANET_TURNIPPOS    = 182,
	PLANET_LETTUS   	= 183,
	PLANET_STANLEY      = 184,
	PLANET_SEBON    	= 185,
	PLANET_BALO     	= 186,
	PLANET_SEBUM    	= 187,
	PLANET_BALI     	= 188,

	// lottery 189-190
	LOTTERY_TITLE       = 189,
	LOTTERY_WIN         = 190,

	MISSION_FAILED = 191,

	// SUMMARY 192-200

	MISSION_COMPLETE	= 192	,
	YOUR_TIME			= 193	,	
	DISTANCE			= 194	,
	COLLECTED			= 195	,
	COINS_EARNED		= 196	,
	
	/// <summary>
	/// MISSION_RESULT_n equals 196 + n for n from 1 to 3.
	/// </summary>
	MISSION_RESULT_1	= 197	,
	MISSION_RESULT_2	= 198	,
	MISSION_RESULT_3	= 199	,
	
	MISSION				= 200	, // <--NEW ->	"Mission %s"
	
	/// <summary>
	/// MISSIONS_COMPLETED, RACE_COMPLETED and RACE_FAILED take 201 to 203, just past the 192-200
	/// summary range.
	/// </summary>
	MISSIONS_COMPLETED	= 201   , // <--NEW ->
	RACE_COMPLETED		= 202   , // <-- NEW
	RACE_FAILED			= 203   , // <-- NEW
	
	// MISSIONS

	MD_COLLECT_FUEL_ORB		            = 204	,
	MD_COLLECT_FUEL_ORBS					= 205    , // <-- NEW -> = " Collect %s fuel orbs",
	MD_COLLECT_COIN		                = 206    , // <-- NEW -> "Collect a coin",
	MD_COLLECT_COINS                        = 207    , // <-- NEW -> " Collect %s coins",
	MD_STAY_OUT_OF                          = 208    , // <-- NEW -> "Stay out of %s",
	MD_BURN_FOR                             = 209    , // <-- NEW -> "Burn for %s",
	/// <summary>
	/// MD_FLY_OVER and MD_FLY at 210 and 211 have no one-item and many-item partner.
	/// </summary>
	MD_FLY_OVER                             = 210    ,
	MD_FLY                                  = 211    ,
	/// <summary>
	/// The touch, visit and lap goals follow the same one-then-many order: 212/213, 215/216 and
	/// 217/218, with MD_LAND_TO at 214 between them.
	/// </summary>
	MD_TOUCH_PLANET		                = 212	, // <-- NEW -> "Touch the surface of .",
	MD_TOUCH_PLANETS	                   = 213    , // <-- NEW -> "Touch the surface of .",
	MD_LAND_TO		                        = 214    , // <-- NEW -> "Land to . ",
	MD_VISIT_ATMO		                = 215    , // <-- NEW -> "Enter .",
	MD_VISIT_ATMOS                          = 216	, // <-- NEW -> "Enter .",
	MD_FLY_LAP_AROUND	                    = 217    , // <-- NEW -> "Fly 1 lap around ."
	MD_FLY_LAPS_AROUND                      = 218    , // <-- NEW -> "Fly %s laps around ."
	MD_LAND_BETWEEN                         = 219    , // <-- NEW -> "Land between  and  in Xms",
	MD_LAND_AFTER                           = 220    , // <-- NEW -> "Land after  and  in Xs",
	/// <summary>
	/// MD_LAND_NOW and MD_LAND_FAILED at 221 and 222 follow the two landing-window goals at 219 and
	/// 220.
	/// </summary>
	MD_LAND_NOW                             = 221    , // <-- NEW -> "NOW!",
	MD_LAND_FAILED                          = 222    , // <-- NEW -> "Fail",
	MD_REACH_SPEED_OF                       = 223    , // <-- NEW -> "Reach speed of ",
	MD_SPEED_OF_X_REACHED                   = 224    , // <-- NEW -> "Speed of  reached",
	MD_USE_BOOST_FOR                        = 225    , // <-- NEW -> "Use  boost for ",
	/// <summary>
	/// The four push goals use pairs starting at 226 + 2k for corn, sausage, nugget and
	/// marshmallow, with the many-item form at plus one, e.g. k = 3 gives MD_PUSH_MARSHMALLOW 232
	/// and MD_PUSH_MARSHMALLOWS 233.
	/// </summary>
	MD_PUSH_CORN		                   = 226    , // <-- NEW -> "Push 1 R-N into ."
	MD_PUSH_CORNS                             = 227    , // <-- NEW -> "Push  R-Ns into ."
	MD_PUSH_SAUSAGE		                = 228    , // <-- NEW -> "Push 1 ü-SAUSAGE into ."
	MD_PUSH_SAUSAGES                        = 229    , // <-- NEW -> "Push  ü-SAUSAGEs into ."
	MD_PUSH_NUGGET	                        = 230    , // <-- NEW -> "Push 1 NUG into ."
	MD_PUSH_NUGGETS			                = 231    , // <-- NEW -> "Push  NUGs into ."
	MD_PUSH_MARSHMALLOW		                = 232    , // <-- NEW -> "Push 1 MELLO into ."
	MD_PUSH_MARSHMALLOWS                          = 233    , // <-- NEW -> "Push  MELLOs into ."
	MD_TRIANGLE	                        = 234    , // <-- NEW -> "Perform a triangle",
	/// <summary>
	/// Hit goals come in blocks of four starting at 235 + 4k for cow, ufo, mine and duck. Each
	/// block holds one, many, one burning and many burning. For example, duck is k = 3, so
	/// MD_HIT_DUCK is 247 and MD_HIT_DUCKS_BURNING is 250.
	/// </summary>
	MD_HIT_COW                              = 235    , // <-- NEW -> "Hit 1 cow",
	MD_HIT_COWS		                        = 236    , // <-- NEW -> "Hit  cows",
	MD_HIT_COW_BURNING                      = 237    , // <-- NEW -> "Hit 1 cow BURNING",
	MD_HIT_COWS_BURNING		                = 238    , // <-- NEW -> "Hit  cows BURNING",
    MD_HIT_UFO                              = 239    , // <-- NEW -> "Hit 1 ufo",
    MD_HIT_UFOS                             = 240    , // <-- NEW -> "Hit  ufos",
    MD_HIT_UFO_BURNING                      = 241    , // <-- NEW -> "Hit 1 ufo BURNING",
    MD_HIT_UFOS_BURNING                     = 242    , // <-- NEW -> "Hit  ufos BURNING",
    MD_HIT_MINE                             = 243    , // <-- NEW -> "Hit 1 mine",
    MD_HIT_MINES                            = 244    , // <-- NEW -> "Hit  mines",
    MD_HIT_MINE_BURNING                     = 245    , // <-- NEW -> "Hit 1 mine BURNING",
    MD_HIT_MINES_BURNING                    = 246    , // <-- NEW -> "Hit  mines BURNING",
    MD_HIT_DUCK                             = 247    , // <-- NEW -> "Hit 1 duck",
    MD_HIT_DUCKS                            = 248    , // <-- NEW -> "Hit  ducks",
    MD_HIT_DUCK_BURNING                     = 249    , // <-- NEW -> "Hit 1 duck BURNING",
    MD_HIT_DUCKS_BURNING                    = 250    , // <-- NEW -> "Hit  ducks BURNING",
    /// <summary>
    /// Each timed goal here is followed by its failed form at plus one: 251/252 for landing,
    /// 253/254 for flying.
    /// </summary>
    MD_LAND_IN_X_SECONDS                    = 251	 , // <-- NEW -> "Land in  seconds"
    MD_LAND_IN_X_SECONDS_FAILED             = 252	 , // <-- NEW -> "Failed Land in  seconds"	
    MD_TIMED_FLY                            = 253    , // <-- NEW -> “Fly for  seconds”
    MD_TIMED_FLY_FAILED                     = 254    , // <-- NEW -> “Failed Fly for  seconds”
	/// <summary>
	/// SWIPE_TO_RACE and SWIPE_TO_FLY take 255 and 256.
	/// </summary>
	SWIPE_TO_RACE				            = 255	 , // <-- NEW -> "Swipe to race"
	SWIPE_TO_FLY				            = 256, 
    MD_TUT_LAUNCH                           = 257   , // <-- NEW -> Throw Your Rabbit
    MD_TUT_BOOST                            = 258   , // <-- NEW -> Boost! - Bump,-, Fly

    /// <summary>
    /// The four TUT_TITLE_ entries take 259 to 262, right after the two MD_TUT_ entries at 257 and
    /// 258.
    /// </summary>
    TUT_TITLE_BOOST                         = 259   , // <-- NEW -> Boost! 
    TUT_TITLE_ZOOM                          = 260   , // <-- NEW -> Zoom! 
    TUT_TITLE_COMPLETE                      = 261   , // <-- NEW -> Complete! 
    TUT_TITLE_THROW                         = 262   , // <-- NEW -> Throw! 

	/// <summary>
	/// The TUTO_ entries at 263 and 264, and MISSION_GET_JETPACK at 265, come before the fuel-gauge
	/// pair at 266 and 267.
	/// </summary>
	TUTO_TOUCH_SCREEN_JETPACK   	    	= 263,
	TUTO_LEARN_TRAJECTORY                   = 264,
	MISSION_GET_JETPACK						= 265,
	
	MD_EMPTY_FUEL_GAUGE             = 266, // Empty 1 fuel gauge 
	MD_EMPTY_FUEL_GAUGES            = 267, // Empty x fuel gauges 
	
	TUTO_REFILL_FUEL                = 268, // tuto fuel consumption-  refill Fuel Gauge
	TUTO_LEARN_FUEL                 = 269, // tuto fuel consumption- learn
	
	TUTO_SHOP1                      = 270, // tuto shop - spend your coin - rabbit store
	TUTO_SHOP2                      = 271, // tuto shop - equip bonuses
	
	TUTO_BOOST1                     = 272, // tuto boost - learn 1
	TUTO_BOOST2                     = 273, // tuto boost - learn 2
    /// <summary>
    /// TUTO_FUEL_ECONOMY at 274 and TUTO_PAUSE at 275 close the tutorial entries just before the
    /// unlock-popup block at 276.
    /// </summary>
    TUTO_FUEL_ECONOMY               = 274,
	TUTO_PAUSE						= 275,

//UNLOCK_POPUP 276-279
	
	UNLOCK_TITLE_RACE_MODE  = 276,
	UNLOCK_TITLE_NEW_SYSTEM = 277,
	UNLOCK_TITLE_POWERUPS = 278,
	UNLOCK_TEXT_POWERUPS = 279,

	/// <summary>
	/// The four REMINDER_ entries take 280 to 283, and NEWS_POPUP_TITLE follows alone at 284.
	/// </summary>
	REMINDER_UPGRADE = 280,
	REMINDER_BOOST = 281,
	REMINDER_HELMET = 282,
	REMINDER_REWARDED_VIDEO = 283,
	
	NEWS_POPUP_TITLE = 284,
					
	//ach 285-384
	ACH_ALL_SLOTS_TITLE = 285,
	ACH_ALL_SLOTS = 286,
	ACH_NEW_BAT_TITLE = 287,
	ACH_NEW_BAT = 288,
	ACH_NEW_JETPACK_TITLE = 289,
	ACH_NEW_JETPACK = 290,
	ACH_FIRST_HELMET_TITLE = 291,
	ACH_FIRST_HELMET = 292,
	ACH_FIRST_COINPACK_TITLE = 293,
	ACH_FIRST_COINPACK = 294,
	ACH_FIRST_COLLECTIBLE_TITLE = 295,
	ACH_FIRST_COLLECTIBLE = 296,
	ACH_TIME_SHOP_TITLE = 297,
	ACH_TIME_SHOP = 298,
	ACH_LOTTERY_LUCKY_TITLE = 299,
	ACH_LOTTERY_LUCKY = 300,
	ACH_LOTTERY_JACKPOT_TITLE = 301,
	ACH_LOTTERY_JACKPOT = 302,
	ACH_LOTTERY_BOOST_TITLE = 303,
	ACH_LOTTERY_BOOST = 304,
	ACH_FART_TITLE = 305,
	ACH_FART = 306,
	ACH_HIT_COWS_TITLE = 307,
	ACH_HIT_COWS = 308,
	ACH_HIT_MINES_TITLE = 309,
	ACH_HIT_MINES = 310,
	ACH_HIT_UFOS_TITLE = 311,
	ACH_HIT_UFOS = 312,
	ACH_HIT_DUCKS_TITLE = 313,
	ACH_HIT_DUCKS = 314,
	ACH_BUY_BOOST_COIN_TITLE = 315,
	ACH_BUY_BOOST_COIN = 316,
	ACH_BUY_BOOST_BAT_TITLE = 317,
	ACH_BUY_BOOST_BAT = 318,
	ACH_BUY_BOOST_JETPACK_TITLE = 319,
	ACH_BUY_BOOST_JETPACK = 320,
	ACH_BUY_BOOST_MAGNET_TITLE = 321,
	ACH_BUY_BOOST_MAGNET = 322,
	ACH_BUY_BOOST_FUEL_TITLE = 323,
	ACH_BUY_BOOST_FUEL = 324,
	ACH_LUCKY_COINS_TITLE = 325,
	ACH_LUCKY_COINS = 326,
	ACH_REFILL_TITLE = 327,
	ACH_REFILL = 328,
	ACH_TIME_NOJETPACK_TITLE = 329,
	ACH_TIME_NOJETPACK = 330,
	ACH_LOTTERY_RELAUNCH_TITLE = 331,
	ACH_LOTTERY_RELAUNCH = 332,
	ACH_CRASH_TITLE = 333,
	ACH_CRASH = 334,
	ACH_LAPS_AROUND_TITLE = 335,
	ACH_LAPS_AROUND = 336,
	ACH_TIME_BURN_TITLE = 337,
	ACH_TIME_BURN = 338,
	ACH_JETPACK_MAX_TITLE = 339,
	ACH_JETPACK_MAX = 340,
	ACH_BAT_MAX_TITLE = 341,
	ACH_BAT_MAX = 342,
	/// <summary>
	/// ACH_LEVEL_nn_COMPLETE_TITLE equals 341 + 2n and its text equals 342 + 2n, e.g. n = 5 gives
	/// 351 and 352, and n = 12 gives 365 and 366.
	/// </summary>
	ACH_LEVEL_01_COMPLETE_TITLE = 343,
	ACH_LEVEL_01_COMPLETE = 344,
	ACH_LEVEL_02_COMPLETE_TITLE = 345,
	ACH_LEVEL_02_COMPLETE = 346,
	ACH_LEVEL_03_COMPLETE_TITLE = 347,
	ACH_LEVEL_03_COMPLETE = 348,
	ACH_LEVEL_04_COMPLETE_TITLE = 349,
	ACH_LEVEL_04_COMPLETE = 350,
	ACH_LEVEL_05_COMPLETE_TITLE = 351,
	ACH_LEVEL_05_COMPLETE = 352,
	ACH_LEVEL_06_COMPLETE_TITLE = 353,
	ACH_LEVEL_06_COMPLETE = 354,
	ACH_LEVEL_07_COMPLETE_TITLE = 355,
	ACH_LEVEL_07_COMPLETE = 356,
	ACH_LEVEL_08_COMPLETE_TITLE = 357,
	ACH_LEVEL_08_COMPLETE = 358,
	ACH_LEVEL_09_COMPLETE_TITLE = 359,
	ACH_LEVEL_09_COMPLETE = 360,
	ACH_LEVEL_10_COMPLETE_TITLE = 361,
	ACH_LEVEL_10_COMPLETE = 362,
	ACH_LEVEL_11_COMPLETE_TITLE = 363,
	ACH_LEVEL_11_COMPLETE = 364,
	ACH_LEVEL_12_COMPLETE_TITLE = 365,
	ACH_LEVEL_12_COMPLETE = 366,
	ACH_DISTANCE_TITLE = 367,
	ACH_DISTANCE = 368,
	ACH_HIGH_SPEED_TITLE = 369,
	ACH_HIGH_SPEED = 370,
	ACH_LOST_TITLE = 371,
	ACH_LOST = 372,
	ACH_TIME_NOFAIL_TITLE = 373,
	ACH_TIME_NOFAIL = 374,
	ACH_UPGRADE_MAX_TITLE = 375,
	ACH_UPGRADE_MAX = 376,
	ACH_ALL_COMPLETE_TITLE = 377,
	ACH_ALL_COMPLETE = 378,
	ACH_ALL_HELMETS_TITLE = 379,
	ACH_ALL_HELMETS = 380,
	ACH_ALL_MISSIONS_TITLE = 381,
	ACH_ALL_MISSIONS = 382,
	ACH_ALL_COLLECTIBLES_TITLE = 383,
	ACH_ALL_COLLECTIBLES = 384,
	
	// Leaderboards

	LB_TIME_NOFAIL_NAME			= 385,	
	LB_TOTAL_COINS_NAME			= 386,	
	LB_TOTAL_COINS_SUFFIX		= 387,
	LB_TOTAL_COINS_SUFFIX_SING	= 388,
	LB_TOTAL_DISTANCE_NAME		= 389,	
	LB_TOTAL_DISTANCE_SUFFIX	= 390,
	LB_TOTAL_DISTANCE_SUFFIX_SING	= 391,

	// Highscores 392-407
	
	HS_GLOBAL       = 392,
	HS_FRIENDS      = 393,		
	HS_TITLE_1 		= 394,
	HS_TITLE_2      = 395,
	HS_TITLE_3      = 396,
	HS_TITLE_4      = 397,
	HS_TITLE_5      = 398,
	HS_TITLE_6      = 399,
	HS_TITLE_7      = 400,
	HS_TITLE_8      = 401,
	HS_TITLE_9      = 402,
	HS_TITLE_10     = 403,
	HS_TITLE_11     = 404,
	HS_TITLE_12     = 405,
	HS_TITLE_13     = 406,
	HS_TITLE_OVERALL = 407,
	
	// popups 408-437
	
	NEW_RECORD = 408,
	RECORD = 409,
	DNF = 410,
	HIGHSCORES_LOADING = 411,
	/// <summary>
	/// The NOTIF_ entries take 412 to 415, followed by the five PARENTAL_LOCK_ entries at 416 to
	/// 420.
	/// </summary>
	NOTIF_ERROR_PURCHASE_FAILED = 412,
	NOTIF_ERROR_PURCHASE_CANCELLED = 413,
	NOTIF_ERROR_IN_APP_PURCHASES_NOT_ENABLED  = 414,
	NOTIF_PURHCASE_COMPLETE = 415,
	PARENTAL_LOCK_ACTIVATION = 416,
	PARENTAL_LOCK_DEACTIVATION = 417,
	PARENTAL_LOCK_INFOS = 418,
	PARENTAL_LOCK_BAD_ANSWER = 419,
	PARENTAL_LOCK_QUESTION = 420,
	UNLOCK_PROMO_BD = 421,
	/// <summary>
	/// The ADMIN_ entries take 422 to 436. The ten ADMIN_LANG_ codes from ADMIN_LANG_EN 426 to
	/// ADMIN_LANG_CHI 435 sit between ADMIN_LANG 425 and ADMIN_MENU 436.
	/// </summary>
	ADMIN_COINS = 422,
	ADMIN_WIN = 423,
	ADMIN_RESET = 424,
	ADMIN_LANG = 425,
	ADMIN_LANG_EN = 426,
	ADMIN_LANG_FR = 427,
	ADMIN_LANG_IT = 428,
	ADMIN_LANG_GE = 429,
	ADMIN_LANG_SP = 430,
	ADMIN_LANG_BR= 431,
	ADMIN_LANG_KOR = 432,
	ADMIN_LANG_JPN = 433,
	ADMIN_LANG_RUS = 434,
	ADMIN_LANG_CHI = 435,
	ADMIN_MENU  = 436,
	/// <summary>
	/// EXIT_CONFIRMATION_TEXT at 437 closes the 408-437 popup block.
	/// </summary>
	EXIT_CONFIRMATION_TEXT = 437,
	
	// Rate Panel (438-442) 
	
	RP_TITLE = 438,
	RP_TEXT_MSG =  439,
	RP_ACTION_TEXT_1 =  440,
	RP_ACTION_TEXT_2 =  441,
	RP_ACTION_TEXT_3 =   442,

	// Windows
	WIN_ACH_ALL_SLOTS_TITLE = 443,
	WIN_ACH_ALL_SLOTS = 444,
	WIN_ACH_NEW_BAT_TITLE = 445,
	WIN_ACH_NEW_BAT = 446,
	WIN_ACH_NEW_JETPACK_TITLE = 447,
	WIN_ACH_NEW_JETPACK = 448,
	WIN_ACH_FIRST_HELMET_TITLE = 449,
	WIN_ACH_FIRST_HELMET = 450,
	WIN_ACH_FIRST_COINPACK_TITLE = 451,
	WIN_ACH_FIRST_COINPACK = 452,
	WIN_ACH_FIRST_COLLECTIBLE_TITLE = 453,
	WIN_ACH_FIRST_COLLECTIBLE = 454,
	WIN_ACH_TIME_SHOP_TITLE = 455,
	WIN_ACH_TIME_SHOP = 456,
	WIN_ACH_LOTTERY_LUCKY_TITLE = 457,
	WIN_ACH_LOTTERY_LUCKY = 458,
	WIN_ACH_LOTTERY_JACKPOT_TITLE = 459,
	WIN_ACH_LOTTERY_JACKPOT = 460,
	WIN_ACH_LOTTERY_BOOST_TITLE = 461,
	WIN_ACH_LOTTERY_BOOST = 462,
	WIN_ACH_FART_TITLE = 463,
	WIN_ACH_FART = 464,
	WIN_ACH_HIT_COWS_TITLE = 465,
	WIN_ACH_HIT_COWS = 466,
	WIN_ACH_HIT_MINES_TITLE = 467,
	WIN_ACH_HIT_MINES = 468,
	WIN_ACH_HIT_UFOS_TITLE = 469,
	WIN_ACH_HIT_UFOS = 470,
	WIN_ACH_HIT_DUCKS_TITLE = 471,
	WIN_ACH_HIT_DUCKS = 472,
	WIN_ACH_BUY_BOOST_COIN_TITLE = 473,
	WIN_ACH_BUY_BOOST_COIN = 474,
	WIN_ACH_BUY_BOOST_BAT_TITLE = 475,
	WIN_ACH_BUY_BOOST_BAT = 476,
	WIN_ACH_BUY_BOOST_JETPACK_TITLE = 477,
	WIN_ACH_BUY_BOOST_JETPACK = 478,
	WIN_ACH_BUY_BOOST_MAGNET_TITLE = 479,
	WIN_ACH_BUY_BOOST_MAGNET = 480,
	WIN_ACH_BUY_BOOST_FUEL_TITLE = 481,
	WIN_ACH_BUY_BOOST_FUEL = 482,
	WIN_ACH_LUCKY_COINS_TITLE = 483,
	WIN_ACH_LUCKY_COINS = 484,
	WIN_ACH_REFILL_TITLE = 485,
	WIN_ACH_REFILL = 486,
	WIN_ACH_TIME_NOJETPACK_TITLE = 487,
	WIN_ACH_TIME_NOJETPACK = 488,
	WIN_ACH_LOTTERY_RELAUNCH_TITLE = 489,
	WIN_ACH_LOTTERY_RELAUNCH = 490,
	WIN_ACH_CRASH_TITLE = 491,
	WIN_ACH_CRASH = 492,
	WIN_ACH_LAPS_AROUND_TITLE = 493,
	WIN_ACH_LAPS_AROUND = 494,
	WIN_ACH_TIME_BURN_TITLE = 495,
	WIN_ACH_TIME_BURN = 496,
	WIN_ACH_JETPACK_MAX_TITLE = 497,
	WIN_ACH_JETPACK_MAX = 498,
	WIN_ACH_BAT_MAX_TITLE = 499,
	WIN_ACH_BAT_MAX = 500,
	WIN_ACH_LEVEL_01_COMPLETE_TITLE = 501,
	WIN_ACH_LEVEL_01_COMPLETE = 502,
	WIN_ACH_LEVEL_02_COMPLETE_TITLE = 503,
	WIN_ACH_LEVEL_02_COMPLETE = 504,
	WIN_ACH_LEVEL_03_COMPLETE_TITLE = 505,
	WIN_ACH_LEVEL_03_COMPLETE = 506,
	WIN_ACH_LEVEL_04_COMPLETE_TITLE = 507,
	WIN_ACH_LEVEL_04_COMPLETE = 508,
	WIN_ACH_LEVEL_05_COMPLETE_TITLE = 509,
	WIN_ACH_LEVEL_05_COMPLETE = 510,
	WIN_ACH_LEVEL_06_COMPLETE_TITLE = 511,
	WIN_ACH_LEVEL_06_COMPLETE = 512,
	WIN_ACH_LEVEL_07_COMPLETE_TITLE = 513,
	WIN_ACH_LEVEL_07_COMPLETE = 514,
	WIN_ACH_LEVEL_08_COMPLETE_TITLE = 515,
	WIN_ACH_LEVEL_08_COMPLETE = 516,
	WIN_ACH_LEVEL_09_COMPLETE_TITLE = 517,
	WIN_ACH_LEVEL_09_COMPLETE = 518,
	WIN_ACH_LEVEL_10_COMPLETE_TITLE = 519,
	WIN_ACH_LEVEL_10_COMPLETE = 520,
	WIN_ACH_LEVEL_11_COMPLETE_TITLE = 521,
	WIN_ACH_LEVEL_11_COMPLETE = 522,
	WIN_ACH_LEVEL_12_COMPLETE_TITLE = 523,
	WIN_ACH_LEVEL_12_COMPLETE = 524,
	WIN_ACH_DISTANCE_TITLE = 525,
	WIN_ACH_DISTANCE = 526,
	WIN_ACH_HIGH_SPEED_TITLE = 527,
	WIN_ACH_HIGH_SPEED = 528,
	WIN_ACH_LOST_TITLE = 529,
	WIN_ACH_LOST = 530,
	WIN_ACH_TIME_NOFAIL_TITLE = 531,
	WIN_ACH_TIME_NOFAIL = 532,
	WIN_ACH_UPGRADE_MAX_TITLE = 533,
	WIN_ACH_UPGRADE_MAX = 534,
	WIN_ACH_ALL_COMPLETE_TITLE = 535,
	WIN_ACH_ALL_COMPLETE = 536,
	WIN_ACH_ALL_HELMETS_TITLE = 537,
	WIN_ACH_ALL_HELMETS = 538,
	WIN_ACH_ALL_MISSIONS_TITLE = 539,
	WIN_ACH_ALL_MISSIONS = 540,
	/// <summary>
	/// WIN_FLY_TIME, WIN_TOTAL_COINS and WIN_FLY_DISTANCE take 541 to 543, then the six WIN_LB_
	/// entries take 544 to 549.
	/// </summary>
	WIN_FLY_TIME = 541,
	WIN_TOTAL_COINS = 542,
	WIN_FLY_DISTANCE = 543,
	WIN_LB_RANK = 544,
	WIN_LB_NAME = 545,
	WIN_LB_SCORE = 546,
	WIN_LB_FLY_TIME  = 547,
	WIN_LB_TOTAL_COINS = 548,
	WIN_LB_FLY_DISTANCE = 549,
	WIN_WRT_GO_FULL_SCEEN = 550,
	WIN_GET_MORE_GAMES = 551,
	/// <summary>
	/// The update entries take 552 to 555, the connection-error entries 556 to 558, and the
	/// login-error entries 559 and 560.
	/// </summary>
	WIN_UPDATE_AVAILABLE_TITLE = 552,
	WIN_UPDATE_AVAILABLE_MSG = 553,
	WIN_UPDATE_TO_SEE_ACHIEVEMENTS = 554,
	WIN_UPDATE_TO_SEE_LEADERBOARD = 555,
	WIN_CONNECTION_ERROR_TITLE = 556,
	WIN_CONNECTION_ERROR_MSG = 557,
	WIN_CONNECTION_ERROR_XBOX_MSG = 558,
	WIN_LOGIN_ERROR_TITLE = 559,
	WIN_LOGIN_ERROR_MSG = 560,
	WIN_DEVICE_LANGUAGE = 561,
	WIN_SIGN_IN_TXT = 562,
	/// <summary>
	/// WIN_SIGNING_IN_TXT is the highest value, so the next member needs 564.
	/// </summary>
	WIN_SIGNING_IN_TXT = 563,
};
