using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 地图自动地形管理
/// </summary>
public class MapAutoTerrainManager : MonoBehaviour
{
    public static MapAutoTerrainManager _instance;
    // 大地图id,example中瓦片素材名，纹理
    public Dictionary<int, Dictionary<string, Texture2D>> autoTerrainTextures = new Dictionary<int, Dictionary<string, Texture2D>>();
    // 大地图id，大地图的贴图集
    public Dictionary<int, Texture2D> autoTerrainAtlas = new Dictionary<int, Texture2D>();
    public Dictionary<int, Dictionary<string, int>> allAtlasKeys = new Dictionary<int, Dictionary<string, int>>();
    /// <summary>
    /// Tiled textures from SpriteMerge keyed by its id; entries are never removed here.
    /// </summary>
    public Dictionary<int, Texture2D> spriteMergeTS = new Dictionary<int, Texture2D>();

    private void Awake()
    {
        // Set in Awake; SpriteMerge reads it in Start, so this must exist in the scene first.
        _instance = this;
    }
    public bool IsHave(int id)
    {
        if (autoTerrainTextures.ContainsKey(id)) return true;
        return false;
    }
}
