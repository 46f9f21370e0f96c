// Stand-in for the Tiled2Unity map component (the map importer's runtime part, not rebuilt): only
// the map's height that the game reads.
using UnityEngine;

namespace Tiled2Unity
{
    public class TiledMap : MonoBehaviour
    {
        public int MapHeightInPixels;
    }
}
