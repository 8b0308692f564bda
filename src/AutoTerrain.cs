/*
 * Builds a strip of 47 wall tiles from one sprite sheet and shows the tile that fits this cell's
 * neighbours. For the first instance of an id, Awake cuts the sprite's texture into 16-pixel
 * quarters. CreateTextures joins four quarters into each 32-pixel tile and writes it to its own
 * atlas slot. The atlas, the tiles and the key-to-slot map are then stored in
 * MapAutoTerrainManager under that id. RefreshData turns a 3x3 neighbour grid into an eight-digit
 * key and reduces it to a key that exists, and RefreshSprite cuts that atlas slice into a new
 * sprite.
 */
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;

public class AutoTerrain : MonoBehaviour
{

    /// <summary>
    /// Key of the tile shown: four digits for the cell's edge neighbours, a space, then four for
    /// its diagonal neighbours. Start shows whatever this holds, and RefreshSprite replaces any
    /// value that CreateTextures did not make with "0000 0000".
    /// </summary>
    public string data = "0000 0000";

    public int id;
    public bool mountain;

    /// <summary>
    /// Holds 4 columns by 6 rows of 16x16 pixel blocks, 256 colours each. They are stored as
    /// object, so every use in CreateTextures casts them back to Color[].
    /// </summary>
    object[,] units = new object[4, 6];

    Texture2D atlas;

    /// <summary>
    /// Next free 32-pixel slot in the atlas. CreateSingleTextures uses it and then advances it, so
    /// the 47 calls fill slots 0 to 46, which is exactly the 1504-pixel atlas width.
    /// </summary>
    int atlasIndex;

    /// <summary>
    /// After Awake, these two maps may be the same dictionary objects the manager holds, shared by
    /// every AutoTerrain with this id. Changing them changes all of those instances.
    /// </summary>
    Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
    Dictionary<string, int> atlasKeys = new Dictionary<string, int>();
    Stopwatch watch = new Stopwatch();

    void Awake()
    {
        atlasIndex = 0;

        watch.Reset();
        watch.Start();

        // Only an instance that finds no stored entry for its id cuts and builds tiles. Later
        // instances with that id take the stored objects, so their own sprite and their own
        // mountain flag play no part in the tile shapes.
        if (!MapAutoTerrainManager._instance.IsHave(id))
        {
            // Width is 47 slots × 32 pixels and height one tile, with no mipmaps. Point filtering
            // keeps the hard pixel edges when the tile is scaled.
            atlas = new Texture2D(1504, 32, TextureFormat.ARGB32, false);
            atlas.filterMode = FilterMode.Point;

            //切割小图
            CreateUnits();
            //创建贴图;
            CreateTextures();

            // Uploads all the slot writes at once. It must run after every CreateSingleTextures
            // call and before RefreshSprite makes sprites from the atlas.
            atlas.Apply();

            // Dictionary.Add throws if id is already a key, so these three registrations are
            // reached only on the build branch.
            MapAutoTerrainManager._instance.autoTerrainTextures.Add(id, textures);
            MapAutoTerrainManager._instance.autoTerrainAtlas.Add(id, atlas);
            MapAutoTerrainManager._instance.allAtlasKeys.Add(id, atlasKeys);
        }
        else
        {
            textures = MapAutoTerrainManager._instance.autoTerrainTextures[id];
            atlas = MapAutoTerrainManager._instance.autoTerrainAtlas[id];
            atlasKeys = MapAutoTerrainManager._instance.allAtlasKeys[id];
        }
        watch.Stop();
    }



    void Start()
    {
        RefreshSprite();
    }

    //把目前在使用的地板贴图分割
    void CreateUnits()
    {

        // Blocks are read from the whole texture starting at its origin, not from the sprite's
        // rectangle. The texture must be readable and at least 64 by 96 pixels.
        Texture2D rawTexture = GetComponent<SpriteRenderer>().sprite.texture;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // GetPixels counts from the bottom-left, so j = 0 is the bottom row. For example,
                // units[2,3] covers x 32–47 and y 48–63.
                units[i, j] = rawTexture.GetPixels(i * 16, j * 16, 16, 16);
            }
        }
    }

    //创建贴图
    void CreateTextures()
    {
        // Call order sets slot numbers: "0000 0000" gets slot 0, "1000 0000" slot 1, and so on.
        // Quarter arguments go top-left, top-right, bottom-left, bottom-right. Every key must be
        // new, because both dictionaries use Add.
        CreateSingleTextures("0000 0000", (Color[])units[0, 5], (Color[])units[1, 5], (Color[])units[0, 4], (Color[])units[1, 4]);
        CreateSingleTextures("1000 0000", (Color[])units[0, 1], (Color[])units[3, 1], (Color[])units[0, 4], (Color[])units[1, 4]);
        CreateSingleTextures("0100 0000", (Color[])units[0, 5], (Color[])units[1, 5], (Color[])units[0, 2], (Color[])units[3, 2]);
        CreateSingleTextures("0010 0000", (Color[])units[2, 3], (Color[])units[3, 3], (Color[])units[2, 0], (Color[])units[3, 0]);
        CreateSingleTextures("0001 0000", (Color[])units[0, 3], (Color[])units[1, 3], (Color[])units[0, 0], (Color[])units[1, 0]);

        CreateSingleTextures("1111 0000", (Color[])units[2, 5], (Color[])units[3, 5], (Color[])units[2, 4], (Color[])units[3, 4]);
        // When mountain is true, UDF swaps the top and bottom rows of the tile. When it is false,
        // the quarters go in the normal order.
        CreateSingleTextures("1100 0000", (Color[])units[0, 2], (Color[])units[3, 2], (Color[])units[0, 1], (Color[])units[3, 1], mountain, true);
        // With mountain set, LRF swaps the left and right halves instead.
        CreateSingleTextures("0011 0000", (Color[])units[1, 3], (Color[])units[2, 3], (Color[])units[1, 0], (Color[])units[2, 0], mountain, false, true);

        CreateSingleTextures("1011 0000", (Color[])units[2, 5], (Color[])units[3, 5], (Color[])units[1, 0], (Color[])units[2, 0]);
        CreateSingleTextures("0111 0000", (Color[])units[1, 3], (Color[])units[2, 3], (Color[])units[2, 4], (Color[])units[3, 4]);
        CreateSingleTextures("1110 0000", (Color[])units[2, 5], (Color[])units[3, 2], (Color[])units[2, 4], (Color[])units[3, 1]);
        CreateSingleTextures("1101 0000", (Color[])units[0, 2], (Color[])units[3, 5], (Color[])units[0, 1], (Color[])units[3, 4]);
        CreateSingleTextures("0101 0001", (Color[])units[0, 3], (Color[])units[1, 3], (Color[])units[0, 2], (Color[])units[1, 2]);
        CreateSingleTextures("0110 0010", (Color[])units[2, 3], (Color[])units[3, 3], (Color[])units[2, 2], (Color[])units[3, 2]);
        CreateSingleTextures("1001 0100", (Color[])units[0, 1], (Color[])units[1, 1], (Color[])units[0, 0], (Color[])units[1, 0]);
        CreateSingleTextures("1010 1000", (Color[])units[2, 1], (Color[])units[3, 1], (Color[])units[2, 0], (Color[])units[3, 0]);
        CreateSingleTextures("0111 0011", (Color[])units[1, 3], (Color[])units[2, 3], (Color[])units[1, 2], (Color[])units[2, 2], mountain, false, true);
        CreateSingleTextures("1011 1100", (Color[])units[1, 1], (Color[])units[2, 1], (Color[])units[1, 0], (Color[])units[2, 0], mountain, false, true);
        CreateSingleTextures("1101 0101", (Color[])units[0, 2], (Color[])units[1, 2], (Color[])units[0, 1], (Color[])units[1, 1], mountain, true);
        CreateSingleTextures("1110 1010", (Color[])units[2, 2], (Color[])units[3, 2], (Color[])units[2, 1], (Color[])units[3, 1], mountain, true);
        CreateSingleTextures("1111 1111", (Color[])units[1, 2], (Color[])units[2, 2], (Color[])units[1, 1], (Color[])units[2, 1]);


        // These four keys have all edges set and exactly one diagonal clear.
        CreateSingleTextures("1111 0111", (Color[])units[2, 5], (Color[])units[2, 2], (Color[])units[1, 1], (Color[])units[2, 1]);
        CreateSingleTextures("1111 1011", (Color[])units[1, 2], (Color[])units[3, 5], (Color[])units[1, 1], (Color[])units[2, 1]);
        CreateSingleTextures("1111 1101", (Color[])units[1, 2], (Color[])units[2, 2], (Color[])units[2, 4], (Color[])units[2, 1]);
        CreateSingleTextures("1111 1110", (Color[])units[1, 2], (Color[])units[2, 2], (Color[])units[1, 1], (Color[])units[3, 4]);


        CreateSingleTextures("0101 0000", (Color[])units[0, 3], (Color[])units[1, 3], (Color[])units[0, 2], (Color[])units[3, 4]);
        CreateSingleTextures("0110 0000", (Color[])units[2, 3], (Color[])units[3, 3], (Color[])units[2, 4], (Color[])units[3, 2]);
        CreateSingleTextures("1001 0000", (Color[])units[0, 1], (Color[])units[3, 5], (Color[])units[0, 0], (Color[])units[1, 0]);
        CreateSingleTextures("1010 0000", (Color[])units[2, 5], (Color[])units[3, 1], (Color[])units[2, 0], (Color[])units[3, 0]);

        // In mountain mode, each of these eight three-edge keys reuses the quarters of a two-edge
        // corner tile. For example, "1011 0100" gets the same blocks as "1001 0100", and "1110
        // 1000" the same as "1010 1000", so they look alike.
        if (!mountain)
        {
            // mountain is false inside this branch, so the trailing flags leave the normal layout
            // in place.
            CreateSingleTextures("1011 0100", (Color[])units[2, 5], (Color[])units[2, 1], (Color[])units[1, 0], (Color[])units[2, 0], mountain, false, true);
            CreateSingleTextures("1011 1000", (Color[])units[1, 1], (Color[])units[3, 5], (Color[])units[1, 0], (Color[])units[2, 0]);
            CreateSingleTextures("0111 0001", (Color[])units[1, 3], (Color[])units[2, 3], (Color[])units[2, 4], (Color[])units[2, 2]);
            CreateSingleTextures("0111 0010", (Color[])units[1, 3], (Color[])units[2, 3], (Color[])units[1, 2], (Color[])units[3, 4]);
            CreateSingleTextures("1110 0010", (Color[])units[2, 5], (Color[])units[3, 2], (Color[])units[2, 1], (Color[])units[3, 1]);
            CreateSingleTextures("1110 1000", (Color[])units[2, 2], (Color[])units[3, 2], (Color[])units[2, 4], (Color[])units[3, 1]);
            CreateSingleTextures("1101 0001", (Color[])units[0, 2], (Color[])units[3, 5], (Color[])units[0, 1], (Color[])units[1, 1]);
            CreateSingleTextures("1101 0100", (Color[])units[0, 2], (Color[])units[1, 2], (Color[])units[0, 1], (Color[])units[3, 4]);
        }
        else
        {
            CreateSingleTextures("1011 0100", (Color[])units[0, 1], (Color[])units[1, 1], (Color[])units[0, 0], (Color[])units[1, 0]);
            CreateSingleTextures("1011 1000", (Color[])units[2, 1], (Color[])units[3, 1], (Color[])units[2, 0], (Color[])units[3, 0]);
            CreateSingleTextures("0111 0001", (Color[])units[0, 3], (Color[])units[1, 3], (Color[])units[0, 2], (Color[])units[1, 2]);
            CreateSingleTextures("0111 0010", (Color[])units[2, 3], (Color[])units[3, 3], (Color[])units[2, 2], (Color[])units[3, 2]);
            CreateSingleTextures("1110 0010", (Color[])units[2, 3], (Color[])units[3, 3], (Color[])units[2, 2], (Color[])units[3, 2]);
            CreateSingleTextures("1110 1000", (Color[])units[2, 1], (Color[])units[3, 1], (Color[])units[2, 0], (Color[])units[3, 0]);
            CreateSingleTextures("1101 0001", (Color[])units[0, 3], (Color[])units[1, 3], (Color[])units[0, 2], (Color[])units[1, 2]);
            CreateSingleTextures("1101 0100", (Color[])units[0, 1], (Color[])units[1, 1], (Color[])units[0, 0], (Color[])units[1, 0]);
        }
        // Together with the other "1111" keys, these cover all 16 diagonal patterns. So
        // RefreshData, which keeps the raw diagonals when all four edges are set, always finds a
        // key.
        CreateSingleTextures("1111 1000", (Color[])units[1, 2], (Color[])units[3, 5], (Color[])units[2, 4], (Color[])units[3, 4]);
        CreateSingleTextures("1111 0100", (Color[])units[2, 5], (Color[])units[2, 2], (Color[])units[2, 4], (Color[])units[3, 4]);
        CreateSingleTextures("1111 0010", (Color[])units[2, 5], (Color[])units[3, 5], (Color[])units[1, 1], (Color[])units[3, 4]);
        CreateSingleTextures("1111 0001", (Color[])units[2, 5], (Color[])units[3, 5], (Color[])units[2, 4], (Color[])units[2, 1]);
        CreateSingleTextures("1111 0011", (Color[])units[2, 5], (Color[])units[3, 5], (Color[])units[1, 1], (Color[])units[2, 1]);
        CreateSingleTextures("1111 1100", (Color[])units[1, 2], (Color[])units[2, 2], (Color[])units[2, 4], (Color[])units[3, 4]);
        CreateSingleTextures("1111 0101", (Color[])units[2, 5], (Color[])units[2, 2], (Color[])units[2, 4], (Color[])units[2, 1]);
        CreateSingleTextures("1111 1010", (Color[])units[1, 2], (Color[])units[3, 5], (Color[])units[1, 1], (Color[])units[3, 4]);
        CreateSingleTextures("1111 1001", (Color[])units[1, 2], (Color[])units[3, 5], (Color[])units[2, 4], (Color[])units[2, 1]);
        CreateSingleTextures("1111 0110", (Color[])units[2, 5], (Color[])units[2, 2], (Color[])units[1, 1], (Color[])units[3, 4]);
    }

    void AtlasAdd(Texture2D t, int index)
    {
        // Slot n starts at x = n × 32; for example, slot 3 covers x 96–127. Slots above 46 lie
        // past the 1504-pixel width.
        atlas.SetPixels(index * 32, 0, 32, 32, t.GetPixels());
    }

    /// <summary>
    /// Builds one tile from four 16x16 quarters, copies it into the next atlas slot and records
    /// that slot under key. When isMountain is true, UDF or LRF choose the layout.
    /// </summary>
    void CreateSingleTextures(string key, Color[] c1, Color[] c2, Color[] c3, Color[] c4, bool isMountain = false, bool UDF = false, bool LRF = false)
    {
        Texture2D t = new Texture2D(32, 32, TextureFormat.ARGB32, false);
        t.filterMode = FilterMode.Point;
        // y = 16 is the upper half because Unity's pixel origin is the bottom-left. So c1 lands
        // top-left, c2 top-right, c3 bottom-left and c4 bottom-right.
        if (!isMountain)
        {
            t.SetPixels(0, 16, 16, 16, c1);
            t.SetPixels(16, 16, 16, 16, c2);
            t.SetPixels(0, 0, 16, 16, c3);
            t.SetPixels(16, 0, 16, 16, c4);
        }
        else
        {
            // UDF wins if both flags are set. With isMountain and neither flag, no pixels are
            // written, but every call that passes mountain also sets one of the flags.
            if (isMountain && UDF)
            {
                t.SetPixels(0, 16, 16, 16, c3);
                t.SetPixels(16, 16, 16, 16, c4);
                t.SetPixels(0, 0, 16, 16, c1);
                t.SetPixels(16, 0, 16, 16, c2);
            }
            else if (isMountain && LRF)
            {
                t.SetPixels(0, 16, 16, 16, c2);
                t.SetPixels(16, 16, 16, 16, c1);
                t.SetPixels(0, 0, 16, 16, c4);
                t.SetPixels(16, 0, 16, 16, c3);
            }
        }

        t.Apply();
        AtlasAdd(t, atlasIndex);
        // The slot is recorded before atlasIndex advances, so the key points at the slot just
        // written. A duplicate key throws here after its pixels are already in the atlas.
        atlasKeys.Add(key, atlasIndex);
        atlasIndex++;

        textures.Add(key, t);
    }
    void RefreshSprite()
    {
        // An unknown key is printed and swapped for the plain tile, so the lookups below find an
        // entry whenever "0000 0000" was built.
        if (!textures.ContainsKey(data))
        {
            print("位置信息是" + data);
            data = "0000 0000";
        }

        Texture2D t = textures[data];
        if (!atlasKeys.ContainsKey(data))
        {
            print(data + "不存在总数量为" + atlasKeys.Count);
        }
        // For example, "1000 0000" is slot 1, so the rectangle starts at x = 32.
        int i = atlasKeys[data];

        // The pivot is at the centre and the scale is 32 pixels per unit, so a tile is one world
        // unit wide. Each call creates a new Sprite over the shared atlas.
        Sprite s = Sprite.Create(atlas, new Rect(i * 32, 0, 32, 32), new Vector2(0.5f, 0.5f), 32);
        GetComponent<SpriteRenderer>().sprite = s;
    }


    /// <summary>
    /// grid is a 3x3 neighbour grid with this tile at [1,1], and its entries must be 0 or 1. The
    /// raw string is reduced to one of the keys CreateTextures makes.
    /// </summary>
    public void RefreshData(int[,] grid)
    {
        // The first group reads the four edge neighbours grid[1,2], grid[1,0], grid[0,1] and
        // grid[2,1]. The second reads the diagonals grid[0,2], grid[2,2], grid[0,0] and grid[2,0].
        // This raw form survives only when all four edges are 1.
        data = grid[1, 2].ToString() + grid[1, 0].ToString() + grid[0, 1].ToString() + grid[2, 1].ToString() + " " + grid[0, 2].ToString() + grid[2, 2].ToString() + grid[0, 0].ToString() + grid[2, 0].ToString();

        string udl = grid[1, 2].ToString() + grid[1, 0].ToString() + grid[0, 1].ToString() + grid[2, 1].ToString();
        string ds = grid[0, 2].ToString() + grid[2, 2].ToString() + grid[0, 0].ToString() + grid[2, 0].ToString();

        //计算相连的墙数量
        int wallCount = 0;
        // Only '1' characters count. An entry such as 2 sets no edge but still ends up in the key,
        // so RefreshSprite falls back to the plain tile.
        foreach (char a in udl)
        {
            if (a == '1')
                wallCount++;
        }
        // Diagonals matter only at a corner where both adjacent edges are set. With no edges set,
        // or one edge set, they are dropped.
        if (wallCount == 0)
        {
            data = "0000 0000";
        }
        else if (wallCount == 1)
        {
            data = udl + " 0000";
        }
        else if (wallCount == 2)
        {
            // Each test pairs two edges with the diagonal between them. For example, edges "1010"
            // with ds[0] = 1 (grid[0,2]) give "1010 1000", while ds[0] = 0 falls through to "1010
            // 0000".
            if (udl[0] == '1' && udl[2] == '1' && ds[0] == '1')
            {
                data = "1010 1000";
            }
            else if (udl[0] == '1' && udl[3] == '1' && ds[1] == '1')
            {
                data = "1001 0100";
            }
            else if (udl[2] == '1' && udl[1] == '1' && ds[2] == '1')
            {
                data = "0110 0010";
            }
            else if (udl[3] == '1' && udl[1] == '1' && ds[3] == '1')
            {
                data = "0101 0001";
            }
            else
            {
                // This covers opposite edges, such as "1100" → "1100 0000", and two adjacent edges
                // whose shared corner is clear.
                data = udl + " 0000";
            }
        }
        else if (wallCount == 3)
        {
            // Exactly one of these blocks matches when wallCount is 3. It keeps only the two
            // corners flanked by set edges; for example "1011" keeps ds[0] and ds[1].
            if (udl[0] == '1' && udl[2] == '1' && udl[3] == '1')
            {
                // For example, edges "1011" with diagonals "1001" give "1011 1000"; ds[3] is
                // ignored because no pair of set edges flanks it.
                if (ds[0] == '1' && ds[1] == '0')
                {
                    data = udl + " 1000";
                }
                else if (ds[0] == '0' && ds[1] == '1')
                {
                    data = udl + " 0100";
                }
                else if (ds[0] == '0' && ds[1] == '0')
                {
                    data = udl + " 0000";
                }
                else if (ds[0] == '1' && ds[1] == '1')
                {
                    data = udl + " 1100";
                }
            }
            // Edges "0111" keep ds[2] and ds[3], for example diagonals "1011" → "0111 0011".
            if (udl[1] == '1' && udl[2] == '1' && udl[3] == '1')
            {
                if (ds[2] == '1' && ds[3] == '0')
                {
                    data = udl + " 0010";
                }
                else if (ds[2] == '0' && ds[3] == '1')
                {
                    data = udl + " 0001";
                }
                else if (ds[2] == '0' && ds[3] == '0')
                {
                    data = udl + " 0000";
                }
                else if (ds[2] == '1' && ds[3] == '1')
                {
                    data = udl + " 0011";
                }
            }
            // Edges "1110" keep ds[0] and ds[2], for example diagonals "0110" → "1110 0010".
            if (udl[2] == '1' && udl[0] == '1' && udl[1] == '1')
            {
                if (ds[0] == '1' && ds[2] == '0')
                {
                    data = udl + " 1000";
                }
                else if (ds[0] == '0' && ds[2] == '1')
                {
                    data = udl + " 0010";
                }
                else if (ds[0] == '0' && ds[2] == '0')
                {
                    data = udl + " 0000";
                }
                else if (ds[0] == '1' && ds[2] == '1')
                {
                    data = udl + " 1010";
                }
            }
            // Edges "1101" keep ds[1] and ds[3], for example diagonals "1111" → "1101 0101".
            if (udl[3] == '1' && udl[0] == '1' && udl[1] == '1')
            {
                if (ds[1] == '1' && ds[3] == '0')
                {
                    data = udl + " 0100";
                }
                else if (ds[1] == '0' && ds[3] == '1')
                {
                    data = udl + " 0001";
                }
                else if (ds[1] == '0' && ds[3] == '0')
                {
                    data = udl + " 0000";
                }
                else if (ds[1] == '1' && ds[3] == '1')
                {
                    data = udl + " 0101";
                }
            }
        }

        // With four edges set, data still holds the raw string from the first line of this method,
        // and every such key exists.
        RefreshSprite();
    }

}
