/*
 * InitPrefab clones the prefab under this object, keeping the clone's local transform (SetParent
 * with false), and sets its MeshRenderer's material.
 */
using UnityEngine;

namespace Tile
{
    public class TileInterface : MonoBehaviour
    {
        public GameObject _prefab;

        public virtual GameObject InitPrefab(Material _material)
        {
            GameObject tile = Instantiate(_prefab);
            tile.transform.SetParent(transform, false);
            tile.GetComponent<MeshRenderer>().material = _material;
            return tile;
        }
    }
}
