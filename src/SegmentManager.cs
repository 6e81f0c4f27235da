/*
 * Holds the current world map and a spawn point. LoadSegmentWorldConfig also passes the map to
 * TextureManager and, when apply is set, to SunFollow. Respawn moves the main character to the
 * spawn point.
 */
using UnityEngine;

public class SegmentManager : MonoBehaviour
{
	public static SegmentManager _this = null;

	public TextureManager.WorldMap _currentMap;
	public Vector3 _spawnPoint;

	void Awake()
	{
		_this = this;
	}

	public void LoadSegmentWorldConfig(TextureManager.WorldMap map, bool apply)
	{
		_currentMap = map;
		TextureManager.Instance._useMap = map;
		if (apply)
		{
			SunFollow._this.Init(map);
		}
	}

	public void Init()
	{
		_spawnPoint = Vector3.zero;
	}

	public void Respawn(bool revive)
	{
		MainCharacter._this._transform.position = _spawnPoint;
	}
}
