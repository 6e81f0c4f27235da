/*
 * Shows each promotion panel whose type matches the offer of an enabled daily or retention flow,
 * and hides every other panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudPromos : MonoBehaviour
{
	public static HudPromos Instance = null;

	public List<HudPromo> _listPromo = new List<HudPromo>();

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		for (int i = 0; i < _listPromo.Count; i++)
		{
			PromotionConfig.Promotion type = _listPromo[i]._typePromo;
			_listPromo[i].gameObject.SetActive((data._dailyFlow.IsEnable() && data._dailyFlow._typePromo == type) ||
				(data._retentionFlow.IsEnable() && data._retentionFlow._typePromo == type));
		}
	}
}
