/*
 * Wires ModelButton clicks on children of this object to DOTween animations: two switches share
 * one water flag and fill or drain water, one door slides diagonally, two doors block each other,
 * and a container arrival shuttles a cart with sound. Start expects every looked-up child to
 * exist.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class WarehouseEvents : MonoBehaviour
{
    Transform Water;
    Transform WaterInPool;
    ParticleSystem HotSteam;
    Transform Hot_Switch;
    Transform Cold_Switch;
    /// <summary>
    /// Shared by both switches, so either one reverses whatever state the other left.
    /// </summary>
    bool Water_Switch;

    bool Switch2;

    private void Start()
    {
        Hot_Switch = transform.Find("-1/Hot_Switch");
        Cold_Switch = transform.Find("-1/Cold_Switch");
        Water = transform.Find("-1/Water");
        WaterInPool = transform.Find("-1/WaterInPool");

        Hot_Switch.GetComponent<ModelButton>().MyOnClick.AddListener(HotWaterSwitch);
        Cold_Switch.GetComponent<ModelButton>().MyOnClick.AddListener(ColdWaterSwitch);
        Door = transform.Find("door");
        Door_Startpos = Door.transform.position;
        Door.GetComponent<ModelButton>().MyOnClick.AddListener(() => {
            DoorState = !DoorState;
            Door.DOMove(DoorState ? Door_Startpos + new Vector3(2.25f, 2.25f, 0) : Door_Startpos, 0.3f);

        });
        Door1 = transform.Find("door1");
        Door2 = transform.Find("door2");
        Door1.GetComponent<ModelButton>().MyOnClick.AddListener(() => {
            // Each of Door1 and Door2 ignores clicks while the other is open, so at most one is
            // open.
            if (Door2_state)
                return;
            Door1_state = !Door1_state;
            Door1.DOMoveX(Door1_state ? 1.31f : -1.8f,0.3f);
        });
        Door2.GetComponent<ModelButton>().MyOnClick.AddListener(() => {
            if (Door1_state)
                return;
            Door2_state = !Door2_state;
            Door2.DOMoveX(Door2_state ? -1.3f : 1.57f, 0.3f);
        });

        Transform small_car = transform.Find("cang_wu3_3");
        Transform b = small_car.Find("box");
        BoxCollider2D collider2d = b.GetComponent<BoxCollider2D>();
        b.GetComponent<Container>().ComeCompletedEvents.AddListener(delegate () {
            // The collider is off during the trip; four yoyo loops of 0.5 seconds end back at the
            // start X after 2 seconds.
            collider2d.enabled = false;
            small_car.DOLocalMoveX(8f, 0.5f).SetLoops(4, LoopType.Yoyo).OnComplete(() => {
                collider2d.enabled = true;
            });
            AudionManager.GetInstance().PlaySound(15, true);
        });

    }

    Transform Door;
    Vector3 Door_Startpos;
    bool DoorState;

    Transform Door1;
    Transform Door2;
    bool Door1_state;
    bool Door2_state;

    void WaterSwitch(bool _switch) {
        // The column scales first; only when that 0.5 second tween ends does the pool scale, for
        // filling and draining alike.
        Water.DOScaleY( _switch ? 1 : 0, 0.5f).onComplete += () => {
            WaterInPool.DOScale(_switch ? 1 : 0, 0.7f);
        };
    }


    void HotWaterSwitch()
    {
        Water_Switch = !Water_Switch;


        Hot_Switch.DORotate(Vector3.back * (Hot_Switch.eulerAngles.z + 179), 0.3f).onComplete += () =>
        {
            
            // Reads the flag when the 0.3 second turn ends, so rapid clicks act on the latest
            // value.
            WaterSwitch(Water_Switch);
        };
    }
    void ColdWaterSwitch()
    {
        Water_Switch = !Water_Switch;
        Cold_Switch.DORotate(Vector3.back * (Cold_Switch.eulerAngles.z + 179), 0.3f).onComplete += () =>
        {
            WaterSwitch(Water_Switch);
        };
    }
}
