/*
 * Singleton that holds the shop's notify object and has no behaviour of its own.
 */
using UnityEngine;

public class HudShopNew : MonoBehaviour
{
	public static HudShopNew Instance = null;

	public GameObject _notify;

	void Awake()
	{
		Instance = this;
	}
}
