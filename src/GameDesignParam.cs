using UnityEngine;
using System;

/// <summary>
/// Holds tunable numbers such as coins per trophy.
/// </summary>
public class GameDesignParam : MonoBehaviour
{
	public static GameDesignParam Instance = null;

	public int _coinPerTrophy;

	[Serializable]
	public class Param
	{
		public int _coinPerTrophy;
	}

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The value is read only when this method is called, not in Awake, so _coinPerTrophy stays 0
	/// until then.
	/// </summary>
	public void LoadDefalutValue()
	{
		Param param = JsonUtility.FromJson<Param>(Resources.Load<TextAsset>("Design/GameDesignParam").text);
		_coinPerTrophy = param._coinPerTrophy;
	}
}
