/*
 * Food items on the counter combine when one is dropped within one world unit of another. Dropping
 * IDs 4 to 6 near the blender turns them into a beverage. Synthesis either stacks a topping onto
 * an existing dish or looks up a recipe table to spawn a new dish. Topping IDs are above 19, and
 * both ingredients are then destroyed. The index chosen in Synthesis becomes the new Food's FoodId
 * and selects which SceneContrl prefab it is built from; Awake then finds that prefab's
 * SpriteRenderer by FoodId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Util;


public class Food : MonoBehaviour
{
    public int FoodId = -1, needid = -1;
    OrderContrl orderContrl;
    /// <summary>
    /// IDs that, combined with food 13, switch the result to the index-19 prefab instead of an
    /// ordinary dish.
    /// </summary>
    List<int> MakeMilkIds = new List<int>() { 4, 5, 6 };
    public SpriteRenderer SR;
    private Transform Blender;
    [HideInInspector]
    public Sprite sprite;

    bool zhuce;

    /// <summary>
    /// Maps a base food ID to the partner IDs that turn it into a drink-with-topping. Synthesis
    /// finds the pair in either order and derives the prefab index from the key.
    /// </summary>
    Dictionary<int, List<int>> specialFoods = new Dictionary<int, List<int>>()
    {
        { 11,new List<int>() { 00, 01, 03,06,07,08,09, 10, 12} },//白奶奶
        { 17,new List<int>() { 00,01,02, 03, 07, 08, 09, 10,12 }},//南瓜汁
        { 18,new List<int>() { 00,01,02, 03, 07, 08, 09, 10,12 }},//小米粥
    };

    void Awake()
    {

        orderContrl = GetComponent<OrderContrl>();

        // FoodId is expected to be set before Awake runs, by the prefab. IDs 19 to 22 keep their
        // sprite on a child rather than the root, so SR must point there before Synthesis assigns
        // a sprite to it.
        if (FoodId == 20 || FoodId == 22)//豆奶//果汁
        {
            SR = transform.GetChild(1).GetComponent<SpriteRenderer>();
        }
        else if (FoodId == 19 || FoodId == 21)//豆浆//白奶奶
        {
            SR = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
        else
        {
            SR = GetComponent<SpriteRenderer>();
        }
    }

    void OnEnable()
    {
        if (FoodId == 2)//蛋
        {
            name = "egg";
        }

        // zhuce stops the drop listener from being added again each time the object is re-enabled,
        // which would run the blender conversion more than once per drop.
        if (!zhuce)
        {
            zhuce = true;
            orderContrl.drag.OverEvent.AddListener(() =>
            {
                if (FoodId == 4  || FoodId == 5 || FoodId == 6)//豆浆
                {
                    Blender = transform.root.Find("Vessels/blender");
                    print(Blender + "AAAAAAAAAAAAAAAAAAA");
                    if (Blender != null)
                    {
                        // The blender is looked up again on every drop, under this object's root.
                        // The conversion happens only if the drop lands closer than one unit to
                        // it.
                        if (Vector2.Distance(orderContrl.position, Blender.position) < 1)
                        {
                            HallEvents.Production_Beverages(FoodId, transform.root);
                            orderContrl._destroy();
                        }

                    }
                }
            });
        }
    }

    /// <summary>
    /// 合成 : !  代码不要改   多余少余
    /// </summary>
    public void Synthesis()
    {
        print("调用合成代码");
        // Scans every live Food and uses the first one within one unit to which a rule applies.
        // Each branch that acts returns, so at most one combination happens per call.
        Food[] foods = FindObjectsOfType<Food>();
        for (int i = 0; i < foods.Length; i++)
        {
            if (foods[i] != this && Vector2.Distance(orderContrl.position, foods[i].orderContrl.position) < 1)
            {
                // Nothing combines while either item is parented under an object whose name
                // contains Arm.
                if (transform.parent != null && transform.parent.name.Contains("Arm") || foods[i].transform.parent != null && foods[i].transform.parent.name.Contains("Arm"))
                {
                    return;
                }
                if (FoodId != -1 && foods[i].FoodId != -1)
                {
                    if (FoodId > 19 || foods[i].FoodId > 19)//当是配料的时候
                    {
                        // Two toppings never merge. A host with more than 20 children accepts no
                        // more toppings.
                        if (FoodId > 19 && foods[i].FoodId > 19 || transform.childCount > 20 || foods[i].transform.childCount > 20) return;   //两个配料不能互相转换

                        // The topping is whichever of the two has an ID above 19; the other is the
                        // host that receives the new child.
                        Food food = FoodId > 19 ? this : foods[i];//food增加配料的
                        GameObject item = new GameObject("peiliao");
                        item.transform.SetParent(food.transform);
                        Debug.LogError(food.transform.childCount);
                        // The new child is already the last child, so childCount - 2 is the
                        // previous top layer; the host must already have at least one child. Each
                        // layer sits 0.1 higher, matching FitBox growing the box by 0.1.
                        item.transform.localPosition = food.transform.GetChild(food.transform.childCount - 2).localPosition + Vector3.up * 0.1f;
                        Debug.Log(CommonUtil.ColorFormat(Color.magenta, sprite));
                        item.AddComponent<SpriteRenderer>().sprite =
                        sprite == null ? foods[i].sprite : sprite;
                        food.FitBox();

                        // Each side's _destroy gets true exactly when that side is not the host.
                        orderContrl._destroy(food != this);
                        foods[i].orderContrl._destroy(food == this);
                        AudionManager.GetInstance().PlaySound(31);
                        return;
                    }
                    else if (FoodId == 19 || foods[i].FoodId == 19)
                    {
                        return;
                    }
                    else
                    {
                        GameObject food = null;
                        int index = -1;
                        // 13 plus any of 4, 5 or 6, in either order, selects index 19 unless a
                        // specialFoods match below overrides it.
                        if (FoodId == 13 && (MakeMilkIds.Contains(foods[i].FoodId)) || (foods[i].FoodId == 13 && MakeMilkIds.Contains(FoodId)))//白奶奶再加材料会变成配料
                        {
                            index = 19;
                        }

                        if (specialFoods.ContainsKey(FoodId) || specialFoods.ContainsKey(foods[i].FoodId))
                        {
                            // Example: 11 with 03 is listed, so index = 11 + 4 = 15, raised to 20
                            // (FoodPrefab3). 17 gives 21 and 18 gives 22.
                            if ((specialFoods[specialFoods.ContainsKey(FoodId) ? FoodId : foods[i].FoodId]).Contains(specialFoods.ContainsKey(FoodId) ? foods[i].FoodId : FoodId))
                            {
                                index = specialFoods.ContainsKey(FoodId) ? FoodId : foods[i].FoodId;
                                index += 4;
                                index = index > 19 ? index : 20;
                            }
                            else if (FoodId == 13 && (MakeMilkIds.Contains(foods[i].FoodId)) || (foods[i].FoodId == 13 && MakeMilkIds.Contains(FoodId)))//特殊食物遇到白奶奶会变成配料
                            {
                                index = 19;
                            }
                        }

                        // Any index not 19 to 22, including -1 for an ordinary recipe, uses the
                        // default FoodPrefab.
                        switch (index)
                        {
                            default: food = SceneContrl.FoodPrefab; break;
                            case 19: food = SceneContrl.FoodPrefab2; break;//豆浆配料
                            case 20: food = SceneContrl.FoodPrefab3; break;//豆奶配料
                            case 21: food = SceneContrl.FoodPrefab4; break;//白奶奶变了
                            case 22: food = SceneContrl.FoodPrefab5; break;//果汁配料
                        }

                        // The recipe table is indexed [other][this]. An empty or whitespace entry
                        // means the pair has no recipe, and the loop moves on to the next nearby
                        // food.
                        string foodname = SceneContrl.FoodDatas[foods[i].FoodId][FoodId];
                        Debug.Log(CommonUtil.ColorFormat(Color.magenta, SceneContrl.FoodDatas[foods[i].FoodId][FoodId] + SceneContrl.FoodDatas[FoodId][foods[i].FoodId]));
                        if (foodname != "" && !string.IsNullOrEmpty(foodname) && !string.IsNullOrWhiteSpace(foodname))
                        {
                            Food food1 = Instantiate(food, transform.position, transform.rotation, transform.parent).GetComponent<Food>();
                            // The new food's ID is the prefab index, so an ordinary recipe result
                            // gets FoodId -1 and is skipped by later Synthesis checks.
                            food1.FoodId = index;
                            // A name with a slash is matched against the preloaded Food_sprites by
                            // prefixing Hechengshiwu_3/. Other names load from Resources/Food.
                            if (foodname.Contains("/"))
                            {
                                for (int j = 0; j < SceneContrl.Food_sprites.Length; j++)
                                {
                                    if (foodname == "Hechengshiwu_3/" + SceneContrl.Food_sprites[j].name)
                                    {
                                        food1.SR.sprite = SceneContrl.Food_sprites[j];
                                    }
                                }
                            }
                            else
                            {
                                Debug.Log(CommonUtil.ColorFormat(Color.magenta, "Food/" + foodname + Resources.Load<Sprite>("Food/" + foodname)));
                                food1.SR.sprite = Resources.Load<Sprite>("Food/" + foodname);
                            }

                            food1.orderContrl.FitBox();
                            orderContrl._destroy();
                            foods[i].orderContrl._destroy();
                            food1.orderContrl.SetVessels("Food   " + name);
                            AudionManager.GetInstance().PlaySound(31);
                            return;
                        }
                    }
                }
            }
        }
    }

    private void FitBox()
    {
        // Grows the collider by 0.1 and moves its centre up by half that, so the bottom edge stays
        // put while the top rises with each topping.
        orderContrl.box.size += Vector3.up * 0.1f;
        orderContrl.box.center += Vector3.up * 0.05f;
    }

}
