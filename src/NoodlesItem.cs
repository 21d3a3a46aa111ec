/*
 * Makes one noodle ingredient draggable. While its collider is enabled it follows the mouse. On
 * release it snaps into the nearest free slot under Target and raises the matching counter on
 * Make_Noodle, or it slides back home. Soup works differently: dragging it near the bowl sets
 * soupstate to 1, and releasing it moves it to a fixed spot. reset puts the item back under its
 * start parent at its start position and scale.
 */
using UnityEngine;
using DG.Tweening;
public class NoodlesItem : MonoBehaviour
{
    public Transform Target;
    private Transform startparent;
    private Vector3 localpos;
    public MakeBeef_Noodle Make_Noodle;
    public sidedish Sidedish;
    Vector3 localscale;
    public BoxCollider box;
    public Tweener tweener;
    ParticleSystem bulingbuling;
    Transform Bowl;
    private void OnMouseDrag()
    {
        if (box.enabled)
        {
            // The offset lifts the item one unit above the pointer and moves it 4 units along z.
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + Vector3.up + Vector3.forward * 4;
        }
        else
        {
            print("!!!!!!!!!!!!!");
        }
        // A soup drag within 2 units of the bowl sets soupstate to 1 on its own, with no drop
        // needed.
        if (Sidedish ==sidedish.soup && Vector2.Distance(transform.position,Make_Noodle.Bowl.position)<=2f&&Make_Noodle.soupstate!=1)
        {
            Make_Noodle.soupstate = 1;
        }
    }
    private void Start()
    {
        startparent = transform.parent;
        localpos = transform.localPosition;

        localscale = transform.localScale;
        box =GetComponent<BoxCollider>();

        Bowl = Make_Noodle.transform.Find("Bowl");

        bulingbuling = Make_Noodle.transform.parent.Find("bulingbuling").GetComponent<ParticleSystem>();
    }
    private void OnMouseDown()
    {
        transform.DOScale(Vector3.one, 0.3f);
    }
    /// <summary>
    /// 设置针对不同物品不同的放置
    /// </summary>
    private void OnMouseUp()
    {
        #region 是面汤就判断是否在范围内 回到原点
        if (sidedish.soup == Sidedish )
        {
            if (box.enabled)
            {
                tweener = transform.DOLocalMove(new Vector2(5, 0), 0.6f);//设置距离因为2D视角 坐标原点在左下
            }
            return;
        }
        #endregion
        int choose = -1;
        float minDistance = float.MaxValue;
        // The loop picks the closest empty slot within 1 unit. For example, free slots at 0.6 and
        // 0.9 give the one at 0.6, and a slot that already has a child is skipped.
        for (int i = 0; i <Target.childCount; i++)
        {
            float distance = Vector2.Distance(transform.position, Target.GetChild(i).position);
            if (distance <= 1f && distance < minDistance&&Target.GetChild(i).childCount==0)
            {
                minDistance = distance;
                choose = i;
            }
        }
        if (choose > -1)
        {
            bulingbuling.transform.position = Bowl.position ;
            print("pos"+transform.TransformPoint(Vector3.zero));
            bulingbuling.Play();
            if (Sidedish != sidedish.soup)
            {
                transform.SetParent(Target.GetChild(choose));
                transform.DOLocalMove(Vector3.zero, 0.3f);
                transform.DOLocalRotate(Vector3.zero, 0.3f, RotateMode.Fast);
            }
                switch (Sidedish)
                {
                    case sidedish.beef:Make_Noodle.beefstate++;
                        break;
                    case sidedish.daikon:Make_Noodle.daikonstate++;
                        break;
                    case sidedish. coriander:Make_Noodle.corianderstate++;
                        break;
                    case sidedish.soup:Make_Noodle.soupstate++;
                        break;
                }
            // Turning off the collider freezes a placed item, because OnMouseDrag only moves it
            // while box is enabled.
            box.enabled = false;
        }
        else
        {
            // localpos is relative to the start parent, which is unchanged on this path.
            transform.DOLocalMove(localpos, 0.7f);
            transform.DOScale(localscale, 0.3f);
        }
    }


    public void reset()
    {
        transform.SetParent(startparent);
        transform.localPosition = localpos;
        transform.localScale = localscale;
    }
}
