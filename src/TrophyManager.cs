/*
 * Singleton whose Init copies the saved trophy count into _trophy.
 */
using UnityEngine;

public class TrophyManager : MonoBehaviour
{
	public static TrophyManager _this = null;

	public int _trophy;

	void Awake()
	{
		_this = this;
	}

	public void Init()
	{
		_trophy = SaveGame._this.dataSaveDetail._trophy;
	}
}
