/*
 * Static helpers that each log one Firebase Analytics event with a single named parameter; the
 * class holds no state. Enum arguments are sent as their names via ToString.
 * Analytics_Promotion_Performance is the exception: the promotion name becomes part of the event
 * name instead of a parameter.
 */
using Firebase.Analytics;

public class Firebase_Analytics
{
	public static void Analytics_Init_Game_State(int state)
	{
		FirebaseAnalytics.LogEvent("Init_Game_State", "state", state);
	}

	public static void Analytics_Firebase_Authentication(string result)
	{
		FirebaseAnalytics.LogEvent("Firebase_Authentication", "result", result);
	}

	public static void Analytics_Firebase_Database_GetME(string result)
	{
		FirebaseAnalytics.LogEvent("Firebase_Database_GetME", "result", result);
	}

	public static void Analytics_Promotion_Performance(PromotionConfig.Promotion type, string answer)
	{
		// The event name carries the promotion: Remove_Ads gives Promotion_Performance_Remove_Ads,
		// with the answer as the parameter.
		FirebaseAnalytics.LogEvent("Promotion_Performance_" + type, "answer", answer);
	}

	public static void Analytics_Promotion_Revenue(PromotionConfig.Promotion type)
	{
		FirebaseAnalytics.LogEvent("Promotion_Revenue", "promotion", type.ToString());
	}

	public static void Analytics_spend_coin_character(int index)
	{
		FirebaseAnalytics.LogEvent("spend_coin_character", "character", index);
	}

	public static void Analytics_spend_star_character_skin(int index, int skin)
	{
		// Character and skin are joined into one string parameter, so index 3 and skin 1 give
		// "3_1".
		FirebaseAnalytics.LogEvent("spend_star_character_skin", "character_skin", index + "_" + skin);
	}

	public static void Analytics_spend_star_pet(int index)
	{
		FirebaseAnalytics.LogEvent("spend_star_pet", "pet", index);
	}

	public static void Analytics_spend_star_world(TextureManager.WorldMap world)
	{
		FirebaseAnalytics.LogEvent("spend_star_world", "world", world.ToString());
	}

	public static void Analytics_spend_Star_buy_power_up(RewardDesign.PowerItems item)
	{
		FirebaseAnalytics.LogEvent("spend_Star_buy_power_up", "item", item.ToString());
	}

	public static void Analytics_spend_coin_upgrade_power_up(RewardDesign.PowerItems item)
	{
		FirebaseAnalytics.LogEvent("spend_coin_upgrade_power_up", "item", item.ToString());
	}
}
