// Stand-in for the TerrainDisplayer of the Endless 2D Terrain asset: an empty MonoBehaviour.
using UnityEngine;

public class TerrainDisplayer : MonoBehaviour {
}
