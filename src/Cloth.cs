/*
 * Start loads the Clothjson text asset from Resources, deserializes it with Json.NET into a
 * ClothDic and exposes its outer dictionary as Cloths_Dic. The data has two levels: a string key
 * maps to a ClothDataDic, and its string keys map to ClothData records that hold a name, a
 * position and a parent name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class Cloth : MonoBehaviour
{
    public Dictionary<string, ClothDataDic> Cloths_Dic = new Dictionary<string, ClothDataDic>();

    private Dictionary<string, ClothData> clothDataDic;
    // Start is called before the first frame update
    void Start()
    {
        TextAsset t = Resources.Load<TextAsset>("Clothjson");

        ClothDic dic = JsonConvert.DeserializeObject<ClothDic>(t.text);
        Cloths_Dic = dic.Dic;

        // The parsed dictionaries no longer need the asset, so it is released right away.
        Resources.UnloadAsset(t);

    }

}

[System.Serializable]
public class ClothDic
{
    public Dictionary<string, ClothDataDic> Dic = new Dictionary<string, ClothDataDic>();
}

[System.Serializable]
public class ClothDataDic
{
    public Dictionary<string, ClothData> clothDataDic = new Dictionary<string, ClothData>();
}

[System.Serializable]
public class ClothData
{
    public string name;
    public Vector3 Pos;
    public string ParentName;
}
