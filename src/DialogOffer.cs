/*
 * Offer dialog that remembers its promotion and shows its remaining time.
 */
using UnityEngine.UI;
using System;

public class DialogOffer : DialogInterface
{
	public PromotionConfig.Promotion _typePromo;
	public int _indexBonus = 1;
	public Text _strTime;

	public void Init(PromotionConfig.Promotion type)
	{
		_typePromo = type;
		// The remaining time comes from GameManagerConrol for this promotion and is formatted by
		// HudPromo.GetStringTime.
		UpdateTimeCoolDown(GameManagerConrol.Instance.GetTimeSpan(type));
	}

	public string GetNamePromotion(PromotionConfig.Promotion type)
	{
		// The promotion's enum value is used as the index into PromotionConfig's detail rows.
		return PromotionConfig.Instance._promotionDetail[(int)type]._name;
	}

	public void UpdateTimeCoolDown(TimeSpan time)
	{
		_strTime.text = HudPromo.GetStringTime(time);
	}
}
