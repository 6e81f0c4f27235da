/// <summary>
/// Reads promotion rewards from PromotionConfig by promotion type and a one-based reward index,
/// returning the amount and passing the reward type back by reference.
/// </summary>
public class RewardDesign
{
	public enum PowerItems { Coin_Magnet, Star_Magnet, Slo_Mo, Head_Start, Double_Score }

	public enum RewardPromo { Coin, Star, Slo_mo, Coin_magnet, Head_start, Score_doubler, Coin_tripler, Star_doubler }

	public static int GetMainValueRewardPromo(PromotionConfig.Promotion type, int index, ref RewardPromo reward)
	{
		return GetValue(PromotionConfig.Instance._promotionDetail[(int)type]._mainReward, index, ref reward);
	}

	public static int GetBonusValueRewardPromo(PromotionConfig.Promotion type, int index, ref RewardPromo reward)
	{
		return GetValue(PromotionConfig.Instance._promotionDetail[(int)type]._bonusReward, index, ref reward);
	}

	static int GetValue(PromotionConfig.RewardDetail[] list, int index, ref RewardPromo reward)
	{
		// The index is one-based, so 1 reads the first entry; 0, an index past the end, or a
		// missing list returns 0 and leaves reward unchanged.
		if (list == null || index < 1 || index > list.Length)
			return 0;
		reward = list[index - 1]._type;
		return list[index - 1]._value;
	}
}
