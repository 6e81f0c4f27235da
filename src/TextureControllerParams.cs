/*
 * A ScriptableObject asset, created from the Sky Dance asset menu, that stores a snapshot of a
 * TextureController's world map, starting road, skybox and material groups. CloneFrom copies these
 * from a live controller. It makes a new skybox list and new ListMaterial wrappers, while the
 * materials, string arrays and other objects are the same references. The _replace particle pairs
 * are not copied by CloneFrom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Modelmap;
using DG.Tweening;
using static SunFollow;

[CreateAssetMenu(fileName = "TextureControllerParams", menuName = "Sky Dance/Create Texture Controller Params")]
public class TextureControllerParams : ScriptableObject
{
    public TextureManager.WorldMap _map;
    public RoadModel _roadBegin;

    [Header("Partical")]
    public ReplayObject[] _replace;

    [Header("Platform & Decor")]
    public ListMaterial _platform;
    public ListMaterial _portal;
    public ListMaterial _decord;
    public ListMaterial _island;
    public ListMaterial _islandHole;
    public ListMaterial _mountain;
    public ListMaterial _leafAlpha;

    [Header("Sky Box Setting")]
    public Material _skyBoxMaterial;
    public SkyboxSetting _skyBoxSetting;


    /// <summary>
    /// Makes a new wrapper in this class's own ListMaterial type. The Material and the _stringObj
    /// array are the same references the controller uses, so changing an array element affects
    /// both.
    /// </summary>
    public ListMaterial cloneListMaterial(TextureController.ListMaterial _lst)
    {
        return new TextureControllerParams.ListMaterial()
        {
            _material = _lst._material,
            _stringObj = _lst._stringObj
        };
    }

    public void CloneFrom(TextureController _controller)
    {
        _map = _controller._map;
        _roadBegin = _controller._roadBegin;
        _skyBoxMaterial = _controller._skyBoxMaterial;
        // A fresh SkyboxSetting and a new list, so adding or removing entries here leaves the
        // controller's list as it was.
        _skyBoxSetting = new SkyboxSetting();
        _skyBoxSetting.listSetting = new List<EnvironmentLighting>(_controller._skyBoxSetting.listSetting);

        _platform = cloneListMaterial(_controller._platform);
        _portal = cloneListMaterial(_controller._portal);
        _decord = cloneListMaterial(_controller._decord);
        _island = cloneListMaterial(_controller._island);
        _islandHole = cloneListMaterial(_controller._islandHole);
        _mountain = cloneListMaterial(_controller._mountain);
        _leafAlpha = cloneListMaterial(_controller._leafAlpha);
    }

    #region CLASS
    [Serializable]
    public class ListMaterial
    {
        public Material _material;
        public string[] _stringObj;
    }

    [Serializable]
    public class ReplayObject
    {
        public GameObject _object;
        public GameObject _replace;
    }

    [Serializable]
    public class SkyboxSetting
    {
        public List<EnvironmentLighting> listSetting;
    }

    #endregion
}
