/*
 * Tile type whose InitPrefab defers entirely to TileInterface, passing the material through.
 */
using UnityEngine;

namespace Tile
{
    public class TileBend1_5 : TileInterface
    {
        public override GameObject InitPrefab(Material _material = null)
        {
            return base.InitPrefab(_material);
        }
    }
}
