/*
 * Collects the local positions of active scene objects named yi1_0 through yi20_4 into nested
 * ClothDic containers and logs them as JSON, also in edit mode.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class Test : MonoBehaviour
{
    void Start()
    {
        ClothDic clothDic = new ClothDic();

        for (int i = 1; i <= 20; i++)
        {
            ClothDataDic clothDataDic = new ClothDataDic();
            for (int j = 0; j < 5; j++)
            {
                // Stops a group at its first missing index, so a missing yi3_0 leaves yi3 with an
                // empty entry.
                if (GameObject.Find("yi" + i + "_" + j)==null)
                {
                    break;
                }
                Transform t = GameObject.Find("yi" + i + "_" + j).transform;
                ClothData clothData = new ClothData();
                clothData.ParentName = t.parent.name;
                clothData.Pos = t.localPosition;
                clothData.name = t.name;
                // Entries are keyed by the parent's name, not the object's own name.
                clothDataDic.clothDataDic.Add(t.parent.name, clothData);
            }
            clothDic.Dic.Add("yi" + i, clothDataDic);
        }
        Debug.Log(JsonConvert.SerializeObject(clothDic));
    }
}
