/*
 * Holds the promotion table, where each offer has store ids plus main and bonus rewards. Awake
 * fills it from the Design/PromotionConfig text asset when the inspector left it empty.
 */
using UnityEngine;
using System;

public class PromotionConfig : MonoBehaviour
{
	public static PromotionConfig Instance = null;

	public enum Promotion { Best_Seller, Remove_Ads, Collector_Pack, Star_Doubler, Coin_Tripler, Coin_Pack }

	[Serializable]
	public class PromotionDetail
	{
		public Promotion _type;
		public string _name;
		public string _storeID;
		public string _appleID;
		public string _googleID;
		public RewardDetail[] _mainReward;
		public RewardDetail[] _bonusReward;
	}

	[Serializable]
	public class RewardDetail
	{
		public RewardDesign.RewardPromo _type;
		public int _value;
	}

	/// <summary>
	/// RewardDesign indexes this by the Promotion enum's value, so entries must follow the enum's
	/// order.
	/// </summary>
	public PromotionDetail[] _promotionDetail;

	void Awake()
	{
		Instance = this;
		if (_promotionDetail == null || _promotionDetail.Length == 0)
		{
			// Overwrites this component's serialized fields from the JSON.
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Design/PromotionConfig").text, this);
		}
	}
}
