/*
 * Keeps one cloud per world map and shows the right one.
 */
using UnityEngine;

public class CloudConfig : MonoBehaviour
{
	public static CloudConfig Instance = null;

	public GameObject[] _listCloud;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Only the cloud whose index equals the map value is turned on. Map 1 shows _listCloud[1] and
	/// hides the rest; a value past the array's end leaves all clouds off.
	/// </summary>
	public void SwitchMap(TextureManager.WorldMap map)
	{
		for (int i = 0; i < _listCloud.Length; i++)
		{
			_listCloud[i].SetActive(i == (int)map);
		}
	}
}
