/*
 * A per-world bundle of scene references: the map, the starting road, the skybox material and
 * settings, and a material list for each kind of scenery.
 */
using UnityEngine;
using Modelmap;

public class TextureController : MonoBehaviour
{
	public TextureManager.WorldMap _map;
	public RoadModel _roadBegin;
	public Material _skyBoxMaterial;
	public TextureControllerParams.SkyboxSetting _skyBoxSetting;
	public ListMaterial _platform;
	public ListMaterial _portal;
	public ListMaterial _decord;
	public ListMaterial _island;
	public ListMaterial _islandHole;
	public ListMaterial _mountain;
	public ListMaterial _leafAlpha;

	/// <summary>
	/// Adds no members to TextureControllerParams.ListMaterial, only the Serializable attribute.
	/// </summary>
	[System.Serializable]
	public class ListMaterial : TextureControllerParams.ListMaterial
	{
	}
}
