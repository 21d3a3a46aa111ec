/*
 * Builds placement tables in which each of eighteen string-keyed dictionaries maps the same
 * thirteen keys to a capData holding a position, scale and rotation, and AllTransData lists those
 * dictionaries so a caller can pick one by index. GetInstance lazily creates a GameObject carrying
 * the component, and Unity runs Awake during AddComponent, so the first twelve tables are filled
 * before the instance is returned. Every entry goes through Add, which shifts the position
 * slightly along negative z and turns a single angle into a z-axis vector. Tables thirteen to
 * eighteen are declared and listed but receive no entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class CapData : MonoBehaviour
{
    /// <summary>
    /// TransData1 through TransData12 each get one entry per key in Awake, and within a table every
    /// key gets the same position and scale, so a lookup by key in one table returns equal values
    /// for all thirteen keys.
    /// </summary>
    public Dictionary<string, capData> TransData1 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData2 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData3 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData4 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData5 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData6 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData7 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData8 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData9 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData10 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData11 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData12 = new Dictionary<string, capData>();
    /// <summary>
    /// TransData13 to TransData18 get no Add calls and stay empty: the indexer throws
    /// KeyNotFoundException for any key and TryGetValue returns false, although they still occupy
    /// indices 12 to 17 of AllTransData.
    /// </summary>
    public Dictionary<string, capData> TransData13 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData14 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData15 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData16 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData17 = new Dictionary<string, capData>();
    public Dictionary<string, capData> TransData18 = new Dictionary<string, capData>();

    /// <summary>
    /// Filled at the end of Awake in numeric order, so index i holds TransData(i+1): index 0 is
    /// TransData1, index 11 is TransData12, 18 entries in total. The list holds the same dictionary
    /// objects as the public fields, so entries added to a field later are visible through the list
    /// too.
    /// </summary>
    public List<Dictionary<string, capData>> AllTransData = new List<Dictionary<string, capData>>();
    /// <summary>
    /// Assigned only inside GetInstance, never in Awake, so a CapData placed in a scene by hand
    /// does not become the shared instance and GetInstance still creates its own object.
    /// </summary>
    private static CapData _Instance;

    /// <summary>
    /// The null test uses Unity's overloaded comparison, so once the created GameObject has been
    /// destroyed, for example when its scene unloads, the next call builds a new object with new
    /// tables instead of returning the destroyed component.
    /// </summary>
    public static CapData GetInstance()
    {
        if (_Instance == null)
        {
            var go = new GameObject("CapData");
            // AddComponent on the freshly created, active GameObject runs Awake before returning,
            // so the tables are already filled when _Instance is handed back.
            _Instance = go.AddComponent<CapData>();
        }
        return _Instance;
    }

    /// <summary>
    /// Fills twelve tables with thirteen entries each, 156 in all, then lists all eighteen tables
    /// in AllTransData.
    /// </summary>
    void Awake()
    {
        // Table 1 places every key at (-0.1, 0.15, 0) with unit scale; after Add the stored
        // position is (-0.1, 0.15, -0.000001). Vector3.one * 1f equals Vector3.one, so the two
        // scale spellings used throughout give the same value.
        Add(TransData1, "Houzi", new Vector3(-0.1f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData1, "Gou", new Vector3(-0.1f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData1, "Baozi", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Yang", new Vector3(-0.1f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData1, "Niu", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Banma", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Lu", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Hema", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Mao", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Niao", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Shizi", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Tuzi", new Vector3(-0.1f, 0.15f, 0), Vector3.one);
        Add(TransData1, "Zhu", new Vector3(-0.1f, 0.15f, 0), Vector3.one);

        // Table 2 lifts every key to (0, 0.4), the second-highest y of the twelve tables; only
        // table 8 is higher.
        Add(TransData2, "Houzi", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Gou", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Baozi", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Yang", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Niu", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Banma", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Lu", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Hema", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Mao", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Niao", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Shizi", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Tuzi", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);
        Add(TransData2, "Zhu", new Vector3(0f, 0.4f, 0), Vector3.one * 1f);

        // Table 3 shifts every key slightly left, to x = -0.03 with y = 0.
        Add(TransData3, "Houzi", new Vector3(-0.03f, 0f, 0), Vector3.one * 1f);
        Add(TransData3, "Gou", new Vector3(-0.03f, 0f, 0), Vector3.one * 1f);
        Add(TransData3, "Baozi", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Yang", new Vector3(-0.03f, 0f, 0), Vector3.one * 1f);
        Add(TransData3, "Niu", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Banma", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Lu", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Hema", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Mao", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Niao", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Shizi", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Tuzi", new Vector3(-0.03f, 0f, 0), Vector3.one);
        Add(TransData3, "Zhu", new Vector3(-0.03f, 0f, 0), Vector3.one);

        // Table 4 is the only table with a positive x offset, (0.42, -0.1).
        Add(TransData4, "Houzi", new Vector3(0.42f, -0.1f, 0), Vector3.one * 1f);
        Add(TransData4, "Gou", new Vector3(0.42f, -0.1f, 0), Vector3.one * 1f);
        Add(TransData4, "Baozi", new Vector3(0.42f, -0.1f, 0), Vector3.one);
        Add(TransData4, "Yang", new Vector3(0.42f, -0.1f, 0), Vector3.one * 1f);
        Add(TransData4, "Niu", new Vector3(0.42f, -0.1f, 0), Vector3.one);
        Add(TransData4, "Banma", new Vector3(0.42f, -0.1f, 0), Vector3.one);
        Add(TransData4, "Lu", new Vector3(0.42f, -0.1f, 0), Vector3.one);
        Add(TransData4, "Hema", new Vector3(0.42f, -0.1f, 0), Vector3.one);
        Add(TransData4, "Mao", new Vector3(0.42f, -0.1f, 0), Vector3.one);
        Add(TransData4, "Niao", new Vector3(0.42f, -0.1f, 0), Vector3.one);
        Add(TransData4, "Shizi", new Vector3(0.42f, -0.1f, 0), Vector3.one * 1f);
        Add(TransData4, "Tuzi", new Vector3(0.42f, -0.1f, 0), Vector3.one * 1f);
        Add(TransData4, "Zhu", new Vector3(0.42f, -0.1f, 0), Vector3.one * 1f);

        // Table 5 has a zero offset, so each stored position is just the z shift, (0, 0,
        // -0.000001); the integer 0 literals in its last two lines convert to the same float as
        // 0f.
        Add(TransData5, "Houzi", new Vector3(0f, 0f, 0), Vector3.one * 1f);
        Add(TransData5, "Gou", new Vector3(0f, 0f, 0), Vector3.one * 1f);
        Add(TransData5, "Baozi", new Vector3(0f, 0f, 0), Vector3.one);
        Add(TransData5, "Yang", new Vector3(0f, 0f, 0), Vector3.one * 1f);
        Add(TransData5, "Niu", new Vector3(0f, 0f, 0), Vector3.one);
        Add(TransData5, "Banma", new Vector3(0f, 0f, 0), Vector3.one);
        Add(TransData5, "Lu", new Vector3(0f, 0f, 0), Vector3.one);
        Add(TransData5, "Hema", new Vector3(0f, 0f, 0), Vector3.one);
        Add(TransData5, "Mao", new Vector3(0f, 0f, 0), Vector3.one * 1f);
        Add(TransData5, "Niao", new Vector3(0f, 0f, 0), Vector3.one);
        Add(TransData5, "Shizi", new Vector3(0f, 0f, 0), Vector3.one * 1f);
        Add(TransData5, "Tuzi", new Vector3(0f, 0, 0), Vector3.one * 1f);
        Add(TransData5, "Zhu", new Vector3(0f, 0, 0), Vector3.one * 1f);

        // Table 6 lowers every key to y = -0.16, the lowest y among the filled tables.
        Add(TransData6, "Houzi", new Vector3(0.0f, -0.16f, 0), Vector3.one * 1f);
        Add(TransData6, "Gou", new Vector3(0.0f, -0.16f, 0), Vector3.one * 1f);
        Add(TransData6, "Baozi", new Vector3(0.0f, -0.16f, 0), Vector3.one);
        Add(TransData6, "Yang", new Vector3(0.0f, -0.16f, 0), Vector3.one * 1f);
        Add(TransData6, "Niu", new Vector3(0.0f, -0.16f, 0), Vector3.one);
        Add(TransData6, "Banma", new Vector3(0.0f, -0.16f, 0), Vector3.one);
        Add(TransData6, "Lu", new Vector3(0.0f, -0.16f, 0), Vector3.one);
        Add(TransData6, "Hema", new Vector3(0.0f, -0.16f, 0), Vector3.one);
        Add(TransData6, "Mao", new Vector3(0.0f, -0.16f, 0), Vector3.one * 1f);
        Add(TransData6, "Niao", new Vector3(0.0f, -0.16f, 0), Vector3.one);
        Add(TransData6, "Shizi", new Vector3(0.0f, -0.16f, 0), Vector3.one * 1f);
        Add(TransData6, "Tuzi", new Vector3(0.0f, -0.16f, 0), Vector3.one * 1f);
        Add(TransData6, "Zhu", new Vector3(0.0f, -0.16f, 0), Vector3.one * 1f);

        // Table 7 moves every key left to x = -0.2.
        Add(TransData7, "Houzi", new Vector3(-0.2f, 0f, 0), Vector3.one * 1f);
        Add(TransData7, "Gou", new Vector3(-0.2f, 0f, 0), Vector3.one * 1f);
        Add(TransData7, "Baozi", new Vector3(-0.2f, 0f, 0), Vector3.one);
        Add(TransData7, "Yang", new Vector3(-0.2f, 0f, 0), Vector3.one * 1f);
        Add(TransData7, "Niu", new Vector3(-0.2f, 0f, 0), Vector3.one);
        Add(TransData7, "Banma", new Vector3(-0.2f, 0f, 0), Vector3.one);
        Add(TransData7, "Lu", new Vector3(-0.2f, 0f, 0), Vector3.one);
        Add(TransData7, "Hema", new Vector3(-0.2f, 0f, 0), Vector3.one);
        Add(TransData7, "Mao", new Vector3(-0.2f, 0f, 0), Vector3.one * 1f);
        Add(TransData7, "Niao", new Vector3(-0.2f, 0f, 0), Vector3.one);
        Add(TransData7, "Shizi", new Vector3(-0.2f, 0f, 0), Vector3.one * 1f);
        Add(TransData7, "Tuzi", new Vector3(-0.2f, 0f, 0), Vector3.one * 1f);
        Add(TransData7, "Zhu", new Vector3(-0.2f, 0f, 0), Vector3.one * 1f);

        // Table 8 raises every key to y = 0.5, the largest offset on that axis.
        Add(TransData8, "Houzi", new Vector3(0f, 0.5f, 0), Vector3.one * 1f);
        Add(TransData8, "Gou", new Vector3(0f, 0.5f, 0), Vector3.one * 1f);
        Add(TransData8, "Baozi", new Vector3(0f, 0.5f, 0), Vector3.one);
        Add(TransData8, "Yang", new Vector3(0f, 0.5f, 0), Vector3.one * 1f);
        Add(TransData8, "Niu", new Vector3(0f, 0.5f, 0), Vector3.one);
        Add(TransData8, "Banma", new Vector3(0f, 0.5f, 0), Vector3.one);
        Add(TransData8, "Lu", new Vector3(0f, 0.5f, 0), Vector3.one);
        Add(TransData8, "Hema", new Vector3(0f, 0.5f, 0), Vector3.one);
        Add(TransData8, "Mao", new Vector3(0f, 0.5f, 0), Vector3.one * 1f);
        Add(TransData8, "Niao", new Vector3(0f, 0.5f, 0), Vector3.one);
        Add(TransData8, "Shizi", new Vector3(0f, 0.5f, 0), Vector3.one * 1f);
        Add(TransData8, "Tuzi", new Vector3(0f, 0.5f, 0), Vector3.one * 1f);
        Add(TransData8, "Zhu", new Vector3(0f, 0.5f, 0), Vector3.one * 1f);

        // Table 9 uses x = -0.286, the furthest left of the filled tables; as in table 5, the
        // integer 0 literals give the same float as 0f.
        Add(TransData9, "Houzi", new Vector3(-0.286f, 0f, 0), Vector3.one * 1f);
        Add(TransData9, "Gou", new Vector3(-0.286f, 0f, 0), Vector3.one * 1f);
        Add(TransData9, "Baozi", new Vector3(-0.286f, 0f, 0), Vector3.one);
        Add(TransData9, "Yang", new Vector3(-0.286f, 0f, 0), Vector3.one * 1f);
        Add(TransData9, "Niu", new Vector3(-0.286f, 0f, 0), Vector3.one);
        Add(TransData9, "Banma", new Vector3(-0.286f, 0f, 0), Vector3.one);
        Add(TransData9, "Lu", new Vector3(-0.286f, 0f, 0), Vector3.one);
        Add(TransData9, "Hema", new Vector3(-0.286f, 0f, 0), Vector3.one);
        Add(TransData9, "Mao", new Vector3(-0.286f, 0f, 0), Vector3.one * 1f);
        Add(TransData9, "Niao", new Vector3(-0.286f, 0f, 0), Vector3.one);
        Add(TransData9, "Shizi", new Vector3(-0.286f, 0f, 0), Vector3.one * 1f);
        Add(TransData9, "Tuzi", new Vector3(-0.286f, 0, 0), Vector3.one * 1f);
        Add(TransData9, "Zhu", new Vector3(-0.286f, 0, 0), Vector3.one * 1f);

        // Tables 10 and 11 hold equal values, (0, -0.11) with unit scale, but are separate
        // dictionaries with separate capData objects, so editing one leaves the other unchanged.
        Add(TransData10, "Houzi", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData10, "Gou", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData10, "Baozi", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData10, "Yang", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData10, "Niu", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData10, "Banma", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData10, "Lu", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData10, "Hema", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData10, "Mao", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData10, "Niao", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData10, "Shizi", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData10, "Tuzi", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData10, "Zhu", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);

        Add(TransData11, "Houzi", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData11, "Gou", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData11, "Baozi", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData11, "Yang", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData11, "Niu", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData11, "Banma", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData11, "Lu", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData11, "Hema", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData11, "Mao", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData11, "Niao", new Vector3(0f, -0.11f, 0), Vector3.one);
        Add(TransData11, "Shizi", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData11, "Tuzi", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);
        Add(TransData11, "Zhu", new Vector3(0f, -0.11f, 0), Vector3.one * 1f);


        // Table 12 shares table 1's y of 0.15 but uses x = 0.
        Add(TransData12, "Houzi", new Vector3(0f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData12, "Gou", new Vector3(0f, 0.15f, 0), Vector3.one);
        Add(TransData12, "Baozi", new Vector3(0f, 0.15f, 0), Vector3.one);
        Add(TransData12, "Yang", new Vector3(0f, 0.15f, 0), Vector3.one);
        Add(TransData12, "Niu", new Vector3(0f, 0.15f, 0), Vector3.one);
        Add(TransData12, "Banma", new Vector3(0f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData12, "Lu", new Vector3(0f, 0.15f, 0), Vector3.one);
        Add(TransData12, "Hema", new Vector3(0f, 0.15f, 0), Vector3.one);
        Add(TransData12, "Mao", new Vector3(0f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData12, "Niao", new Vector3(0f, 0.15f, 0), Vector3.one);
        Add(TransData12, "Shizi", new Vector3(0f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData12, "Tuzi", new Vector3(0f, 0.15f, 0), Vector3.one * 1f);
        Add(TransData12, "Zhu", new Vector3(0f, 0.15f, 0), Vector3.one * 1f);

        // This order fixes the index mapping seen through AllTransData; inserting or reordering
        // these lines changes which table a given index returns.
        AllTransData.Add(TransData1);
        AllTransData.Add(TransData2);
        AllTransData.Add(TransData3);
        AllTransData.Add(TransData4);
        AllTransData.Add(TransData5);
        AllTransData.Add(TransData6);
        AllTransData.Add(TransData7);
        AllTransData.Add(TransData8);
        AllTransData.Add(TransData9);
        AllTransData.Add(TransData10);
        AllTransData.Add(TransData11);
        AllTransData.Add(TransData12);
        AllTransData.Add(TransData13);
        AllTransData.Add(TransData14);
        AllTransData.Add(TransData15);
        AllTransData.Add(TransData16);
        AllTransData.Add(TransData17);
        AllTransData.Add(TransData18);
    }



    /// <summary>
    /// Builds one capData and stores it under Key. Dictionary.Add throws ArgumentException if Key
    /// is already in dic, so each key may appear only once per table, and a null Key throws
    /// ArgumentNullException. Rotation defaults to 0, and no call in Awake passes it.
    /// </summary>
    private void Add(Dictionary<string, capData> dic, string Key, Vector3 pos, Vector3 Scale, float Rotation = 0)
    {
        var data = new capData();
        // Vector3.back is (0, 0, -1), so this subtracts 0.000001 from z: (0.42, -0.1, 0) is stored
        // as (0.42, -0.1, -0.000001).
        data.pos = pos + Vector3.back * 0.000001f;
        data.Scale = Scale;
        // Places the single angle on the z component, so Rotation = 30 gives (0, 0, 30) and the
        // default gives Vector3.zero.
        data.Rotation = Vector3.forward * Rotation;
        dic.Add(Key, data);
    }
}

/// <summary>
/// Mutable holder with public fields; a table stores a reference to it, so a caller that edits a
/// capData fetched from a table changes what every later lookup of that key returns.
/// </summary>
public class capData
{
    /// <summary>
    /// Includes the small negative z shift applied in Add.
    /// </summary>
    public Vector3 pos;
    public Vector3 Scale;
    /// <summary>
    /// Add sets only the z component; x and y stay 0.
    /// </summary>
    public Vector3 Rotation;
}
