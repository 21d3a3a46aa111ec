/*
 * Wires the bedroom's click reactions in Start. The curtains and the phone play "dj" and then
 * settle into a follow-up animation through DragonBones COMPLETE events. The hammock replays a
 * reusable rocking sequence with sound. The door lets a crab walk out once. Clicking the crab
 * raises or lowers the bed and then animates two seals, and clicking the quilt toggles its scale.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class BedRoomEvents : MonoBehaviour
{
  bool Curtains_State;
  // 窗帘
  [SerializeField]
  [Header("窗帘")]
  UnityArmatureComponent UAC_curtains;
  //电话
  [SerializeField]
  [Header("电话")]
  UnityArmatureComponent UAC_Tel;
  //海豹
  [SerializeField]
  [Header("海豹1")]
  UnityArmatureComponent UAC_Seals_1;
  [SerializeField]
  [Header("海豹2")]
  UnityArmatureComponent UAC_Seals_2;

  /// <summary>
  /// Blocks curtain clicks from the start of "dj" until the curtains' COMPLETE event sets it back.
  /// </summary>
  bool IsComplete = true;
  // 转台
  Transform Turntable;
  // 吊床
  Transform Hammock;

  Transform Door;
  bool IsGoOut;
  bool IsOpen;
  //螃蟹
  [SerializeField]
  [Header("螃蟹")]
  Transform Crab;
  //海豹
  bool IsRise;
  bool QuiltState;
  void Start()
  {
    //窗帘
    UAC_curtains.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      if (!IsComplete)
      {
        return;
      }
      else
      {
        print("11111111111");
        IsComplete = false;
        Curtains_State = !Curtains_State;
        if (Curtains_State)
        {
          UAC_curtains.animation.GotoAndPlayByProgress("dj", 0, 1);
        }
        else
        {
          // Closing uses BacktoAndPlayByProgress from progress 1 instead of replaying "dj"
          // forward.
          UAC_curtains.animation.BacktoAndPlayByProgress("dj", 1, 1);
          print("倒放！！");
        }
      }
    });
    //电话
    UAC_Tel.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      UAC_Tel.animation.Play("dj").playTimes = 1;
    });
    // Every completion frees the curtains. When "dj" ends, the armature fades to "lakai" if open
    // or "hd" if closed.
    UAC_curtains.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
    {
      if (eventObject.animationState.name == "dj")
      {
        UAC_curtains.animation.FadeIn(Curtains_State ? "lakai" : "hd", 0.2f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
      }
      IsComplete = true;
      print("完成");
    });
    UAC_Tel.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
    {
      if (eventObject.animationState.name == "dj")
      {
        UAC_Tel.animation.Play("hd");
      }
    });
    Hammock = transform.Find("Hammock");
    Sequence sequence = DOTween.Sequence();
    sequence.Pause();
    sequence.Append(Hammock.DORotate(Vector3.forward * 10, 0.6f).SetEase(Ease.OutQuad));
    sequence.Append(Hammock.DORotate(Vector3.back * 10, 1.2f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutQuad));
    sequence.Append(Hammock.DORotate(Vector3.back * 6, 1.5f).SetEase(Ease.InOutQuad));
    sequence.Append(Hammock.DORotate(Vector3.zero, 1f).SetEase(Ease.InOutQuad));
    // Stops the looping sound 7 that the click starts once the 5.5-second run (0.6 + 2×1.2 + 1.5 +
    // 1) ends.
    sequence.OnComplete(()=>{AudionManager.GetInstance().StopSound(7);});
    sequence.SetAutoKill(false);
    Hammock.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      sequence.Restart();
      AudionManager.GetInstance().PlaySound(7, true, true);
    });

    //螃蟹起来
    var uac = Crab.GetComponent<UnityArmatureComponent>();
    Door = transform.Find("door");
    Door.GetComponent<ModelButton>().MyOnClick.AddListener(delegate ()
    {
      // Before the crab has left, the door can only be opened. A second click while it is open and
      // the crab is still walking is ignored.
      if (IsGoOut || !IsOpen)
      {
        IsOpen = !IsOpen;
        Door.DORotate(Vector3.up * (IsOpen ? 160 : 0), 0.5f).onComplete = delegate ()
        {
          if (!IsGoOut)
          {
            uac.animation.Play("zou");
            AudionManager.GetInstance().PlaySound(6, true);
            // The crab walks linearly to a fixed world point in 2.5 seconds, then is marked gone
            // and switches to "hd".
            Crab.DOMove(new Vector3(8.04f, -2.46f, 0.234f), 2.5f).SetEase(Ease.Linear).onComplete = () =>
            {
              IsGoOut = true;
              uac.animation.Play("hd");
            };
          }
        };
      }
    });
    //床
    var bed = transform.Find("bed");

    Crab.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      uac.animation.FadeIn("dj", 0.2f, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
      IsRise = !IsRise;
      // The bed moves to Y 14 when raised or 2.85 when lowered. The seals and sound start only
      // after the move ends.
      bed.DOMoveY(IsRise ? 14 : 2.85f, 0.7f).onComplete = () =>
      {
        UAC_Seals_1.animation.Play(IsRise ? "dj" : "hd");
        UAC_Seals_2.animation.Play(IsRise ? "dj_1" : "hd");
        AudionManager.GetInstance().PlaySound(2, true);
      };
    });
    //上下起伏
    var quilt = bed.GetChild(0).GetChild(1);
    quilt.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      QuiltState = !QuiltState;
      quilt.DOScaleY(QuiltState ? 0.893f : 1, 0.3f);
    });
  }

  /// <summary>
  /// Stops the hammock sound if the room is disabled mid-rock.
  /// </summary>
  void OnDisable()
  {
    AudionManager.GetInstance().StopSound(7);
  }
}
