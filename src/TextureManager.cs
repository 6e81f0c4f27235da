/*
 * Singleton holding the world map in use, which picks both the skybox material and the skybox
 * lighting settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureManager : MonoBehaviour
{
	public static TextureManager Instance = null;

	public enum WorldMap { Mars_Map, Jungle_Map, Ice_Map }

	public WorldMap _useMap;
	public Material[] _listSkybox;

	void Awake()
	{
		Instance = this;
	}

	public Material GetMaterialSkybox()
	{
		// _listSkybox must follow WorldMap order, so Jungle_Map (1) takes the second entry.
		return _listSkybox[(int)_useMap];
	}

	public void GetSkyBoxSetting(WorldMap map, ref List<SunFollow.EnvironmentLighting> listSetting)
	{
		// The enum name forms the resource path, so Ice_Map loads Design/SkyBox_Ice_Map.
		listSetting = JsonUtility.FromJson<TextureControllerParams.SkyboxSetting>(Resources.Load<TextAsset>("Design/SkyBox_" + map).text).listSetting;
	}
}
