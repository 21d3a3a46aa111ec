/*
 * A scale container. An accepted item is reparented and dropped onto the collider's bottom edge,
 * or the top edge when Up is set, and entry and exit both replay an armature animation chosen from
 * the child count. No ComeIn null check guards later steps once the error is logged; it returns
 * instead. ComeOut only recounts and replays the animation: it neither calls the base method nor
 * fires ComeOutEvents.
 */
using System.Linq;
using UnityEngine;

public class Container_Balance : Container
{
    public DragonBones.UnityArmatureComponent armatureComponent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public override void ComeIn(Transform LastParent, OrderContrl orderContrl)
    {
        if (orderContrl == null || MyselfOrder == null)
        {
            Debug.LogError("出现未知重大问题" + this.name + orderContrl + MyselfOrder);
            return;
        }
        StepWithCount();
        // The item is recorded here before the acceptance test, which also requires this transform
        // to be in its LastParents.
        orderContrl.SetLastParent(transform);
        if (IsAllowType(orderContrl.type) && orderContrl.LastParents.Contains(transform)&& LastParent != transform)
        {

            orderContrl.SetParent(transform);
            // The count is refreshed after reparenting so that PlayAni sees the new item.
            StepWithCount();
            PlayAni();

            Vector2 vecPos = collider2d.bounds.min;
            if (Up) vecPos = collider2d.bounds.max;
            Vector3 height = new Vector3(orderContrl.position.x,
                vecPos.y + orderContrl.Height() / 2 + (orderContrl.position.y - orderContrl.box.bounds.center.y), transform.position.z);

            orderContrl.Falled(height, transform, FallEase);
        }
    }

    public override void ComeOut()
    {
        StepWithCount();
        PlayAni();
    }

    void PlayAni()
    {
        if (armatureComponent != null)
        {
            int Count = NowCount;
            // The child count picks the name: 0 gives hd, 1 gives dj1, 2 gives dj2, and 3 or more
            // is clamped to dj3. For example, 5 children play dj3.
            string aniName = Count > 0 ? "dj" + Mathf.Clamp(Count, 0, 3) : "hd";
            // Passed as the armature's play count, 1 plays dj1 and dj3 once, and 0 repeats dj2 and
            // hd.
            armatureComponent.animation.Play(aniName, aniName.Contains("dj3") || aniName.Contains("dj1") ? 1 : 0);
            // Each case plays one looped sound and pauses the other two. "hd" pauses all three.
            switch (aniName)
            {
                case "dj1":
                    AudionManager.GetInstance().PlaySound(16,true);
                    AudionManager.GetInstance().PauseSound(17);
                    AudionManager.GetInstance().PauseSound(18);
                    break;
                case "dj2":
                    AudionManager.GetInstance().PauseSound(16);
                    AudionManager.GetInstance().PlaySound(17,true);
                    AudionManager.GetInstance().PauseSound(18);
                    break;
                case "dj3":
                    AudionManager.GetInstance().PauseSound(16);
                    AudionManager.GetInstance().PauseSound(17);
                    AudionManager.GetInstance().PlaySound(18,true);
                    break;
                case "hd":
                    AudionManager.GetInstance().PauseSound(16);
                    AudionManager.GetInstance().PauseSound(17);
                    AudionManager.GetInstance().PauseSound(18);
                    break;
            }
        }
    }
}
