/*
 * Copies the whole height map and alpha (texture-weight) maps from the assigned TerrainData into
 * the Terrain on the same object when it wakes. The terrain then starts from that data's heights
 * and painted layers.
 */
using UnityEngine;

public class ResetTerrain : MonoBehaviour
{
    public TerrainData data;

    int xResolution;
    int zResolution;
    float[,] heightMapBackup;
    float[,] myHeightMapBackup;

    protected int alphaMapWidth;
    protected int alphaMapHeight;
    protected int numOfAlphaLayers;
	float[,,] alphaMapBackup;
	float[,,] myAlphaMapBackup;

    Terrain myTerrain;
    void Awake()
    {
        myTerrain = GetComponent<Terrain>();
        xResolution = data.heightmapWidth;
        zResolution = data.heightmapHeight;
        alphaMapWidth = data.alphamapWidth;
        alphaMapHeight = data.alphamapHeight;
        numOfAlphaLayers = data.alphamapLayers;
        print("xres: " + xResolution + " yres: " + zResolution);
        print("awidth: " + alphaMapWidth + " aHeight: " + alphaMapHeight);
        // GetHeights returns a [height, width] array, indexed [z, x]. Reading from the origin at
        // full resolution copies the entire grid.
        heightMapBackup = data.GetHeights(0, 0, xResolution, zResolution);
        // The alpha array is indexed [y, x, layer], with one blend weight per texture layer.
        alphaMapBackup = data.GetAlphamaps(0, 0, alphaMapWidth, alphaMapHeight);
        myTerrain.terrainData.SetHeights(0, 0, heightMapBackup);
        myTerrain.terrainData.SetAlphamaps(0, 0, alphaMapBackup);
    }
}
