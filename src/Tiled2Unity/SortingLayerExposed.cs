/*
 * Holds an empty marker component that runs in edit mode.
 */
using UnityEngine;

namespace Tiled2Unity
{
    [ExecuteInEditMode]
    public class SortingLayerExposed : MonoBehaviour
    {
    }
}
