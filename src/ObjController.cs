/*
 * Keeps one spawned copy of a prefab under its own transform and refills that slot whenever the
 * copy disappears. Start adopts an existing child or spawns a copy right away. Update then watches
 * the copy: the first loss respawns at once and later losses respawn after one second. With
 * LargePattern on, a copy moved to another parent is let go so that a new one appears. Each spawn
 * sets the sprite, the name, the ordering and the food data.
 */
using UnityEngine;


public class ObjController : MonoBehaviour
{

    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private Sprite sprite2;
    public ObjType type = ObjType.food;
    

    public bool Sorting = true;
    public int FoodID = -1;

    [SerializeField]
    private int Needid = -1;

    [SerializeField] GameObject Prefabs;
    ModelDrag drag;
    public GameObject clone;
    bool Created;
    bool First;
    ParticleSystem particle;

    [Header("开启后改变父物体就立即克隆")]
    [SerializeField] private bool LargePattern;

    void Start()
    {
        // A child placed in the editor counts as the existing clone; Creator spawns one in Start
        // only when there is none.
        if(transform.childCount == 1)
        {
            clone = transform.GetChild(0).gameObject;
        }

        // The particle effect is found by object name, and it plays only for spawns made after
        // First is set.
        particle=GameObject.Find("eat").GetComponent<ParticleSystem>();
        if (clone == null)
            Creator();

    }

    // Update is called once per frame
    void Update()
    {
            if (clone == null)

            {

                if (!Created)
            {
                if (!First)
                {
                    Creator();
                    First = true;
                }
                else
                {
                    // Created stops repeated Invoke calls during the one-second wait, and Creator
                    // clears it again.
                    Invoke("Creator", 1);
                    Created = true;
                }
                
                
            }

            }
            else if (LargePattern && clone.transform.parent != transform)
            {
                // Clearing the reference lets the next Update spawn a replacement while the moved
                // object stays where it is.
                clone = null;
            }

    }

    void Creator()
    {
        clone=Instantiate(Prefabs,transform);
        if(sprite!=null)
        {
            clone.GetComponent<SpriteRenderer>().sprite = sprite;
        }
        clone.transform.localPosition = Vector3.zero +Vector3.down*0.00001f;
        clone.name = this.name.ToLower();
        drag = clone.GetComponent<ModelDrag>();
        var Order = clone.GetComponent<OrderContrl>();
        Order.type = type;
        Order.FitBox();


        // When Update refills the slot the first time, First is still false inside this call, so
        // that spawn plays no effect, and neither does the spawn from Start.
        if (First)
        {
            particle.transform.position = clone.transform.position;
            particle.Play();
        }
        

        var food = clone.GetComponent<Food>();
        if (food != null)
        {
            food.FoodId = FoodID;
            food.sprite = sprite2;
            // With the default of -1, the food keeps its own needid.
            if (Needid >= 0)
            {
                food.needid= Needid;
            }
        }
        Created = false;
        if (Sorting)
        {
            Order.SetVessels("创建");
        }

        

    }
}
