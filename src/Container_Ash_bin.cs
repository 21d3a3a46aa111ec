/*
 * Disposes of allowed items. The item is reparented, its collider and OrderContrl are switched
 * off, and it bounces to one unit above the bin over half a second. Food, other_2 and seed are
 * then destroyed, with particles and sound at the bin. Any other allowed type is put back at its
 * StartPos and re-enabled, with particles playing there. Disallowed items are recorded and passed
 * on through SetVessels.
 */
using UnityEngine;
using DG.Tweening;

public class Container_Ash_bin : Container
{
    AudioSource Source;
    // Start is called before the first frame update
    void Start()
    {
        Source = GetComponent<AudioSource>();
    }

    public override void ComeIn(Transform LastParent,OrderContrl orderContrl)
    {
        StepWithCount();
        if (IsAllowType(orderContrl.type))
        {
            orderContrl.SetParent(transform);
            orderContrl.box.enabled = false;
            // Turning off the collider and OrderContrl keeps the item from being dragged or
            // re-dropped while it is in flight.
            orderContrl.enabled = false;
            orderContrl.transform.DOMove(transform.position + Vector3.up, 0.5f).SetEase(Ease.OutBounce)
                .OnComplete(() =>
                {
                if (orderContrl.type == ObjType.food || orderContrl.type == ObjType.other_2 ||orderContrl.type == ObjType.seed)
                    {
                        orderContrl.destroy();
                    particle.transform.position = this.transform.position;
                    particle.Play();
                    Source.Play();
                } 
                else
                    {
                        // The item is still a child of the bin when it is placed back at StartPos.
                        orderContrl.transform.position = orderContrl.StartPos;
                        orderContrl.enabled = true;
                        orderContrl.box.enabled = true;
                    particle.transform.position = orderContrl.StartPos;
                    particle.Play();
                }
                });

        }
        else
        {
            orderContrl.SetLastParent(transform);
            orderContrl.SetVessels("Container_Ash_bin" +name);
        }
    }

}
