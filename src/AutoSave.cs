/*
 * Saves chosen scene objects and their child hierarchies to one binary file under the persistent
 * data path, and rebuilds them from that file. On save, GOToJson turns each Transform into a
 * GameObjectJson, and EnterComData uses reflection to read public fields and settable properties
 * of component types registered in types, wrapping vectors, quaternions, items and knapsacks in
 * serializable data classes. On load, LoadGameObject removes same-named objects, recreates each
 * one through UseJsonCreatGO and LoadAllChildGO, and unwraps the stored values. Both directions
 * rely on Start having filled types and parentTypes. They also rely on list order: saveEspecially
 * entries come first and the save root comes last.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


using System.Runtime.Serialization.Formatters.Binary;//二进制序列化
using System.IO;//文件流

using System.Reflection;
using System.Linq;

using System.Diagnostics;

public class AutoSave : MonoBehaviour
{
    /// <summary>
    /// Overwritten from GameManager inside SaveGameObject before the success text is shown, so any
    /// value set in the Inspector is only used until the first save.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// Played only after the file has been written and the success text shown.
    /// </summary>
    public AudioClip saveSE;

    /// <summary>
    /// Roots saved ahead of the save root. After a load, entry i is replaced by the object rebuilt
    /// from list index i, so the array length and order must match the ones used when saving.
    /// </summary>
    public Transform[] saveEspecially;

    /// <summary>
    /// Component types whose values are captured. A component of any other type is saved by its
    /// type alone and restored as a default instance or as it comes from the prefab.
    /// </summary>
    private List<Type> types = new List<Type>();
    /// <summary>
    /// Types whose inherited public fields and properties are captured as well, not only the ones
    /// they declare themselves.
    /// </summary>
    private List<Type> parentTypes = new List<Type>();

    /// <summary>
    /// Used only to time the log messages. It is created in Start, and created again lazily in
    /// SaveGameObject if missing.
    /// </summary>
    private Stopwatch watch;

    void Start()
    {
        // Until these run, types is empty and EnterComData records no field or property values.
        AddSaveTypes();
        AddSaveParentTypes();
        watch = new Stopwatch();
    }

    public void AddSaveTypes()
    {
        // Clearing first lets this be called again without adding duplicate entries.
        types.Clear();
        types.Add(typeof(Attribute));
        types.Add(typeof(ChildOptimization));
        types.Add(typeof(MapManagerr));
        types.Add(typeof(GameTime));
        types.Add(typeof(Player));
        types.Add(typeof(ChangeMap));
        types.Add(typeof(RandomBamboo));
        types.Add(typeof(CreatWormDong));
        types.Add(typeof(RandomWorld));
        types.Add(typeof(AutoTerrain));
        types.Add(typeof(SpriteMerge));
        types.Add(typeof(Move));
        types.Add(typeof(MapBloodTiao));
        types.Add(typeof(ItemReceive));
        types.Add(typeof(UISkillManeger));
        types.Add(typeof(MapObjectInfo));
    }

    public void AddSaveParentTypes()
    {
        parentTypes.Clear();
        parentTypes.Add(typeof(RandomBamboo));
        parentTypes.Add(typeof(CreatWormDong));
        parentTypes.Add(typeof(RectTransform));
    }

    /// <summary>
    /// Appends v to o, converting Unity structs into wrapper types that the formatter can write.
    /// Null is appended as null so that o stays index-aligned with the matching name list. Example:
    /// Vector2(3,4) becomes a Vector3Json built from (3,4,0) with v2 = true.
    /// </summary>
    public void AddValueJson(List<object> o, object v,string name="")
    {
        if (v == null)
        {
            o.Add(v);
            return;
        }
        Type t = v.GetType();
        if (t == typeof(Vector3))
        {
            print("判断出V3  "+name);
            Vector3Json json = Vector3Json.ToJson((Vector3)v);
            // The v2 flag is how JsonToObject decides between returning a Vector3 and a Vector2.
            json.v2 = false;
            o.Add(json);
        }
        else
        if (t == typeof(Vector2))
        {
            print("判断出V2  "+name);
            Vector2 newV2 = (Vector2)v;
            Vector3Json json = Vector3Json.ToJson(new Vector3(newV2.x, newV2.y, 0));
            json.v2 = true;
            o.Add(json);
        }
        else
        if (t == typeof(Quaternion))
        {
            QuaternionJson json = QuaternionJson.ToJson((Quaternion)v);
            o.Add(json);
        }
        else
        {
            o.Add(v);
        }
    }

    /// <summary>
    /// Reverses AddValueJson. Null and any type other than the two wrapper classes are returned
    /// unchanged.
    /// </summary>
    public object JsonToObject(object o,string name="")
    {
        if (o == null)
        {
            return null;
        }
        Type t = o.GetType();
        if (t == typeof(Vector3Json))
        {
            if (((Vector3Json)o).v2)
            {
                return Vector3Json.ToVector2((Vector3Json)o);
            }
            else
            {
                return Vector3Json.ToVector3((Vector3Json)o);
            }
        }
        else
        if (t == typeof(QuaternionJson))
        {
            return QuaternionJson.ToQuaternion((QuaternionJson)o);
        }
        return o;
    }

    /// <summary>
    /// Captures one object without its children. The parent is stored by name only, so it is
    /// reattached through GameObject.Find on load. An object with no parent leaves the field unset.
    /// </summary>
    public GameObjectJson GOToJson(Transform g)
    {
        GameObjectJson json = new GameObjectJson();
        if (g.transform.parent != null)
        {
            json.parent = g.transform.parent.gameObject.name;
        }
        json.name = g.name;
        json.active = g.gameObject.activeSelf;
        json.transform = TransformData.ToData(g);
        // For a prefab, only the path and the listed saveComponents are stored, because the prefab
        // supplies the rest. Otherwise every component except Transform is stored, since each
        // GameObject already has a Transform.
        if (g.GetComponent<PrefabInfo>() != null)
        {
            json.prefabPath = g.GetComponent<PrefabInfo>().path;
            foreach (Component com in g.GetComponent<PrefabInfo>().saveComponents)
            {
                json.components.Add(EnterComData(com));
            }
        }
        else
        {
            foreach (Component com in g.GetComponents<Component>())
            {
                if(com.GetType() != typeof(Transform))
                {
                    json.components.Add(EnterComData(com));
                }
            }
        }
        return json;
    }

    /// <summary>
    /// The component type is always recorded. For a registered type, dataNames, dataValues and
    /// dataTypes are filled in parallel, so index i of each list describes one field. Properties go
    /// into methodNames and methodValues keyed by setter name, such as "set_sizeDelta".
    /// </summary>
    public ComponentJson EnterComData(Component com)
    {
        ComponentJson json = new ComponentJson();
        json.type = com.GetType();
        Type type = com.GetType();
        if (types.Contains(type))
        {
            FieldInfo[] dataFields = type.GetFields(
                BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            // Dropping DeclaredOnly also returns inherited fields. For RectTransform this is how
            // inherited Transform members get captured.
            if (parentTypes.Contains(type))
            {
                dataFields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            }
            foreach (FieldInfo info in dataFields)
            {
                // RandomBamboo keeps only these four fields and RandomWorld only its seven fields.
                // CreatWormDong and Move drop the listed fields and keep all the others.
                if (type == typeof(RandomBamboo) && (info.Name != "entryCoordinate" && info.Name != "worldCoordinate"
                    && info.Name != "width" && info.Name != "height"))
                {
                    continue;
                }
                if (type == typeof(RandomWorld) && (info.Name != "map" && info.Name != "width" && info.Name != "height"
                    && info.Name != "equipBool" && info.Name != "nowEnemy" && info.Name != "maxEnemy"
                    && info.Name != "enemyNum"))
                {
                    continue;
                }
                if (type == typeof(CreatWormDong) && (info.Name == "d1" || info.Name == "world"))
                {
                    continue;
                }
                if (type == typeof(Move) &&(info.Name == "weapon"))
                {
                    continue;
                }
                // The name is added before the value. Every branch below must therefore add
                // exactly one value, or remove this name again, to keep the lists aligned.
                json.dataNames.Add(info.Name);
                // A GameObject reference is saved by name. On load it is resolved through
                // GameObject.Find, so the target needs a unique name and must already exist.
                if (info.GetValue(com) != null && info.GetValue(com).GetType() == typeof(GameObject))
                {
                    GameObject g = (GameObject)info.GetValue(com);
                    if (g != null)
                    {
                        json.dataValues.Add(g.name);
                    }
                    else
                    {
                        json.dataValues.Add(null);
                    }

                }
                else
                if (info.GetValue(com) != null && info.GetValue(com).GetType() == typeof(Item))
                {

                    // Items and knapsacks go through their data classes and are turned back by
                    // ItemData.SetItem and KnapsackData.ToKnapsack.
                    json.dataValues.Add(ItemData.ToData((Item)info.GetValue(com)));

                }
                else
                if (info.GetValue(com) != null && info.GetValue(com).GetType() == typeof(Knapsack))
                {
                    json.dataValues.Add(KnapsackData.ToData((Knapsack)info.GetValue(com)));
                }
                else
                 if (info.GetValue(com) != null && info.GetValue(com).GetType() == typeof(Vector2))
                {
                    print("判断出了V2");
                    // No v2 flag is set here. On load the field path chooses ToVector2 from
                    // dataTypes instead of from the flag.
                    json.dataValues.Add(Vector3Json.ToJson((Vector2)info.GetValue(com)));
                }
                else
                if (info.GetValue(com) != null && info.GetValue(com).GetType() == typeof(Vector3))
                {
                    json.dataValues.Add(Vector3Json.ToJson((Vector3)info.GetValue(com)));
                }
                else
                if (info.GetValue(com) != null && info.GetValue(com).GetType() == typeof(Vector3[]))
                {
                    json.dataValues.Add(Vector3ArrayData.ToData((Vector3[])info.GetValue(com)));
                }
                else
                if(info.GetValue(com) != null && info.GetValue(com).GetType() == typeof(Dictionary<int, Dictionary<string, Texture2D>>))
                {
                    //贴图字典不存：名字也去掉，后面的值才对得上
                    json.dataNames.RemoveAt(json.dataNames.Count - 1);
                    // Skipping here also skips the dataTypes entry, so all three lists stay the
                    // same length.
                    continue;
                }
                else
                {
                    json.dataValues.Add(info.GetValue(com));
                }

                // dataTypes records the type of the original value, not the wrapper.
                // UseJsonCreatGO uses it to choose the conversion back.
                if (info.GetValue(com) != null)
                {
                    json.dataTypes.Add(info.GetValue(com).GetType());
                }
                else
                {
                    json.dataTypes.Add(null);
                }
            }
            // Only properties that have both accessors are kept, and non-public accessors count
            // because of the true argument.
            PropertyInfo[] properties = type.GetProperties(
                BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            if (parentTypes.Contains(type))
            {
                properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            }
            foreach (PropertyInfo info in properties)
            {
                MethodInfo get = info.GetGetMethod(true);
                MethodInfo set = info.GetSetMethod(true);
                if (set != null)
                {
                    if (get != null)
                    {
                        // The parent of a RectTransform is restored through the stored parent name
                        // rather than through its setter.
                        if(type == typeof(RectTransform) && (set.Name == "set_parent" || set.Name == "set_hideFlags"))
                        {
                            continue;
                        }
                        print(set.Name+"类型为："+ get.Invoke(com, null)?.GetType()+"  值为  "+get.Invoke(com, null));
                        json.methodNames.Add(set.Name);
                        AddValueJson(json.methodValues, get.Invoke(com, null),set.Name);
                    }
                }
            }
        }
        // Built from the stored values, so wrapped vectors are listed here as Vector3Json, not
        // Vector3.
        foreach (object obj in json.methodValues)
        {
            if (obj == null)
            {
                json.methodTypes.Add(null);
            }
            else
            {
                json.methodTypes.Add(obj.GetType());
            }
        }
        return json;
    }
    //创建一个物体的所有子物体Json
    public void CreatAllChildJson(Transform pg,GameObjectJson pgj)
    {
        for (int i = 0; i < pg.transform.childCount; i++)
        {
            Transform g = pg.GetChild(i);
            GameObjectJson json = GOToJson(g);
            if (g.GetComponent<PrefabInfo>() != null)
            {
                if (!g.GetComponent<PrefabInfo>().SaveChild)
                {
                    pgj.childs.Add(json);
                    continue;
                }
            }
            // The child's subtree is filled before the child is added, so pgj.childs keeps the
            // scene order.
            if (g.childCount > 0)
            {
                CreatAllChildJson(g, json);
            }
            pgj.childs.Add(json);
        }
    }

    /// <summary>
    /// Builds the root list, overwrites the save file with it, snapshots the kill counter, then
    /// shows the success text and plays the sound.
    /// </summary>
    public void SaveGameObject()
    {
        List<Transform> gos = new List<Transform>();
        for (int i = 0; i < saveEspecially.Length; i++)
        {
            gos.Add(saveEspecially[i]);
        }
        Transform GameObjectParent = GameObject.Find("存档物体").transform;
        gos.Add(GameObjectParent);//存档父体最后存上，方便反序列化时判断

        if (watch == null)
        {
            watch = new Stopwatch();
        }
        watch.Reset();
        watch.Start();
        List<GameObjectJson> list = new List<GameObjectJson>();
        for (int i = 0; i < gos.Count; i++)
        {
            // A root with PrefabInfo and SaveChild off keeps only its own data.
            GameObjectJson gj = GOToJson(gos[i]);
            //不存子物体的预制体，子物体来自预制体
            if (gos[i].GetComponent<PrefabInfo>() == null || gos[i].GetComponent<PrefabInfo>().SaveChild)
            {
                CreatAllChildJson(gos[i], gj);
            }
            list.Add(gj);
        }
        watch.Stop();
        print("【设置数据】时间为ms:" + watch.ElapsedMilliseconds);

        BinaryFormatter bf = new BinaryFormatter();
        bf.SurrogateSelector = TypeReference.Selector();
        // File.Create truncates any earlier save, so each save fully replaces the previous one.
        FileStream file = File.Create(Application.persistentDataPath + "/byBin.txt");
        try
        {
            watch.Reset();
            watch.Start();
            bf.Serialize(file, list);
            watch.Stop();
            print("【序列化】时间为ms:" + watch.ElapsedMilliseconds);
        }
        finally
        {
            file.Close();
        }
        

        // LoadGameObject copies killSave back into kill, so the kill count returns to its value at
        // save time.
        int kill = PlayerPrefs.GetInt("kill", 0);
        PlayerPrefs.SetInt("killSave", kill);

        player = GameManager._instance.GetPlayer();
        player.GetComponent<Attribute>().DisplayText(Color.white, "保存成功", false);

        AudioManager._instance.PlaySE(saveSE);

        print("保存成功");
    }
   
    /// <summary>
    /// Rebuilds one object without its children. A prefab is instantiated from a path relative to a
    /// Resources folder; otherwise an empty GameObject is made. Components are added only for
    /// non-prefab objects. Fields are then matched by name and setters by setter name.
    /// </summary>
    public GameObject UseJsonCreatGO(GameObjectJson gj)
    {
        GameObject g = null;
        if (gj.prefabPath != null)
        {
            g = Instantiate(Resources.Load<GameObject>(gj.prefabPath));
            // These children are removed because LoadAllChildGO recreates the saved ones. Destroy
            // takes effect at the end of the frame.
            if (g.GetComponent<PrefabInfo>().destroyAllChild)
            {
                DestroyPrefabChild(g);
            }
        }
        else
        {
            g = new GameObject();
        }

        g.name = gj.name;
        g.SetActive(gj.active);
        // If no object with the parent name exists, the new object stays at the scene root.
        if (gj.parent != "" && GameObject.Find(gj.parent) != null)
        {
            g.transform.SetParent(GameObject.Find(gj.parent).transform);
        }
        TransformData.SetTransform(g.transform, gj.transform);
        foreach (ComponentJson cj in gj.components)
        {
            Type type = cj.type;
            if (type != typeof(Transform) && gj.prefabPath == null)
            {
                g.AddComponent(type);
            }
            if (types.Contains(type))
            {
                // With no flags, GetFields returns public instance and static fields, inherited
                // ones included, so any stored name can be found here.
                FieldInfo[] fields = g.GetComponent(type).GetType().GetFields();
                PropertyInfo[] properties;
                if (parentTypes.Contains(type))
                {
                    properties = g.GetComponent(type).GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                }
                else
                {
                    properties = g.GetComponent(type).GetType().GetProperties(
                    BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
                }
                for (int i = 0; i < cj.dataNames.Count; i++)
                {
                    FieldInfo field = null;
                    // The loop does not break, so when several fields share a name the last one
                    // wins.
                    foreach (FieldInfo info in fields)
                    {
                        if (cj.dataNames[i] == info.Name)
                        {
                            field = info;
                        }
                    }
                    if (field != null && cj.dataNames[i] == field.Name)
                    {
                        // A field named Tape is never written back, even when it was saved.
                        if (cj.dataNames[i] == "Tape") continue;
                        // A long is narrowed to int before assignment. Convert.ToInt32 throws
                        // OverflowException for values outside the int range.
                        if (cj.dataValues[i] != null && cj.dataValues[i].GetType() == typeof(long))
                        {
                            cj.dataValues[i] = Convert.ToInt32(cj.dataValues[i]);
                        }
                        if (cj.dataValues[i] != null && cj.dataTypes[i] == typeof(GameObject))
                        {
                            // Find returns null when no object has that name, and the field is
                            // then set to null.
                            cj.dataValues[i] = GameObject.Find((string)cj.dataValues[i]);
                        }
                        else
                        if (cj.dataValues[i] != null && cj.dataTypes[i] == typeof(Item))
                        {
                            cj.dataValues[i] = ItemData.SetItem((ItemData)cj.dataValues[i]);
                        }
                        else
                        if (cj.dataValues[i] != null && cj.dataTypes[i] == typeof(Knapsack))
                        {
                            cj.dataValues[i] = KnapsackData.ToKnapsack((KnapsackData)cj.dataValues[i]);
                            //背包界面记着原来的背包：读出的物品放回原来的背包
                            if (field.GetValue(g.GetComponent(type)) is Knapsack bag)
                            {
                                bag.items = ((Knapsack)cj.dataValues[i]).items;
                                cj.dataValues[i] = bag;
                            }
                        }
                        else
                         if (cj.dataValues[i] != null && cj.dataTypes[i] == typeof(Vector2))
                        {
                            cj.dataValues[i] = Vector3Json.ToVector2((Vector3Json)cj.dataValues[i]);
                        }
                        else
                         if (cj.dataValues[i] != null && cj.dataTypes[i] == typeof(Vector3))
                        {

                            cj.dataValues[i] = Vector3Json.ToVector3((Vector3Json)cj.dataValues[i]);
                        }
                        else
                         if (cj.dataValues[i] != null && cj.dataTypes[i] == typeof(Vector3[]))
                        {

                            cj.dataValues[i] = Vector3ArrayData.ToVector3Array((Vector3ArrayData)cj.dataValues[i]);
                        }
                        // The converted value replaces the stored one in cj.dataValues, so the
                        // deserialized lists are changed in place.
                        field.SetValue(g.GetComponent(type), cj.dataValues[i]);
                    }
                }
                
                // Each stored setter name is matched against the properties fetched above, and the
                // first match wins. Names with no match are skipped.
                for (int i = 0; i < cj.methodNames.Count; i++)
                {
                    bool found = false;
                    MethodInfo set = null;
                    MethodInfo get = null;
                    for (int j = 0; j < properties.Length; j++)
                    {
                        if (properties[j].GetSetMethod(true) != null)
                        {
                            if (cj.methodNames[i] == properties[j].GetSetMethod(true).Name)
                            {
                                set = properties[j].GetSetMethod(true);
                                get = properties[j].GetGetMethod(true);
                                found = true;
                                break;
                            }
                        }

                    }
                    if (found && set != null && get != null)
                    {
                        object value = cj.methodValues[i];
                        // Unwraps Vector3Json and QuaternionJson values. The v2 flag chooses
                        // Vector2 or Vector3.
                        value = JsonToObject(value,set.Name);

                        
                        if (type == typeof(RectTransform))
                        {
                            print("名称为"+ get.Name +" 值为 "+ value);
                        }
                        // A Transform's parent is never set through its setter; parenting is done
                        // by name or by LoadAllChildGO instead.
                        if (type != typeof(Transform) || cj.methodNames[i] != "set_parent")
                        {
                            set.Invoke(g.GetComponent(type), new object[] { value });
                        }
                    }
                }
            }
        }
        return g;
    }

    /// <summary>
    /// Only direct children are destroyed, and their own children go with them.
    /// </summary>
    private void DestroyPrefabChild(GameObject g)
    {
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Destroy(g.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Returns without a message when no save file exists. For each saved root it destroys the
    /// object with the same name, rebuilds it together with its children, and rewires the
    /// references. It then restores the kill count.
    /// </summary>
    public void LoadGameObject()
    {
        
        if (!File.Exists(Application.persistentDataPath + "/byBin.txt"))
        {
            return;
        }
        BinaryFormatter bf = new BinaryFormatter();
        //只读存档会写的类型
        bf.Binder = new SaveTypeBinder();
        FileStream file = File.Open(Application.persistentDataPath + "/byBin.txt", FileMode.Open);

        List<GameObjectJson> list;
        try
        {
            watch.Reset();
            watch.Start();
            list = (List<GameObjectJson>)bf.Deserialize(file);
            watch.Stop();
            print("【反序列化】时间为ms:" + watch.ElapsedMilliseconds);
        }
        finally
        {
            file.Close();
        }

        // Indices below saveEspecially.Length belong to those roots, and the last entry is the
        // save root, as ordered in SaveGameObject.
        for (int i = 0; i < list.Count; i++)
        {
            Destroy(GameObject.Find(list[i].name));
            GameObject g = UseJsonCreatGO(list[i]);
            LoadAllChildGO(list[i], g);
            //新建的物体替换旧的：下次存档存新的，地图管理器指向存档时打开的地图
            if (i < saveEspecially.Length)
            {
                saveEspecially[i] = g.transform;
            }
            else
            {
                // Among the save root's direct children, the active one becomes MapManager's
                // nowMap. If several are active, the last one wins.
                foreach (Transform map in g.transform)
                {
                    if (map.gameObject.activeSelf)
                    {
                        GameObject.Find("MapManager").GetComponent<MapManagerr>().nowMap = map.gameObject;
                    }
                }
            }
        }
        watch.Reset();
        watch.Start();
        print("【创建父体】时间为ms:" + watch.ElapsedMilliseconds);
        file.Close();
        watch.Reset();
        watch.Start();
        print("【创建子物体】时间为ms:" + watch.ElapsedMilliseconds);
        file.Close();

        // Reverses the snapshot taken in SaveGameObject.
        int kill = PlayerPrefs.GetInt("killSave", 0);
        PlayerPrefs.SetInt("kill", kill);

        print("读取成功");
        // When the WorldOK preference is 1, the object found by that name is deactivated.
        // GameObject.Find must locate it while it is still active.
        if (PlayerPrefs.GetInt("WorldOK") == 1)
        {
            GameObject.Find("读档关闭").SetActive(false);
        }

        GameManager._instance.GetPlayer().GetComponent<Attribute>().DisplayText(Color.white,"读取成功",false);
    }

    /// <summary>
    /// Recreates the saved children depth-first and attaches each one to pg after its own subtree
    /// is built.
    /// </summary>
    private void LoadAllChildGO(GameObjectJson gj, GameObject pg)
    {
        for (int i = 0; i < gj.childs.Count; i++)
        {
            GameObjectJson childJson = gj.childs[i];
            GameObject g = UseJsonCreatGO(childJson);
            if (childJson.childs.Count > 0)
            {
                LoadAllChildGO(childJson, g);
            }
            g.transform.SetParent(pg.transform);
            // SetParent keeps the world position by default, which changes the local values.
            // Applying the stored transform again after parenting restores the saved local
            // placement.
            TransformData.SetTransform(g.transform, childJson.transform);
        }
    }
}
