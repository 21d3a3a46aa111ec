/*
 * Wires click reactions for the bar scene in Awake, each on a ModelButton child. It covers a pair
 * of sliding doors, a cash register whose eyes swap sprites during a punch tween, and a rocking
 * chair. The chair replays one reusable DOTween sequence on click or when its Container finishes
 * taking something in. It also handles three lamp armatures that alternate animations, two sliding
 * drawers, two sprite-swapping doors, and smoke on pots placed over a lit hearth. Most state lives
 * in fields or in closure variables captured by these listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.Events;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class BarEvents : MonoBehaviour
{
  Transform Door;
  Transform Door2;
  /// <summary>
  /// Closed positions saved in Awake; DoorEvent moves the doors relative to these.
  /// </summary>
  Vector3 pos1;
  Vector3 pos2;
  bool DoorState;
  // 收银机笑的眼睛
  [SerializeField]
  [Header("收银机笑的眼睛")]
  Sprite eyes_sprite;
  /// <summary>
  /// Holds the cashier's starting eye sprite, restored when the punch ends.
  /// </summary>
  Sprite eyes_sprite2;
  /// <summary>
  /// Clicks on the cashier during the 1-second punch are ignored until onComplete sets this back.
  /// </summary>
  bool IsCompleted = true;
  Container Rocking_Chair_Vessel;
  AnimationCurve curve;
  AnimationState animationState;
  AnimationState animationState1;
  AnimationState animationState2;
  AnimationState animationState3;
  bool Cash_Register_State;
  bool Cellar_State;

  //通道
  [Header("通道打开关闭的精灵图片")]
  [SerializeField]
  Sprite Passage_sprite;
  [Header("通道打开关闭的精灵图片")]
  [SerializeField]
  Sprite Passage_sprite2;
  //大门
  [Header("左边大门打开关闭的精灵图片")]
  [SerializeField]
  Sprite Big_Door_Spr;
  [Header("左边大门打开关闭的精灵图片")]
  [SerializeField]
  Sprite Big_Door_Spr2;


  //音符
  public static ParticleSystem notes;
  public List<Container> Pots;
  public Transform Hearth1;
  public Transform Hearth2;
  public GameObject Fire1;
  public GameObject Fire2;
  void Awake()
  {
    Door = transform.Find("door");
    Door2 = transform.Find("door2");
    pos1 = Door.position;
    pos2 = Door2.position;
    Door.GetComponent<ModelButton>().MyOnClick.AddListener(DoorEvent);
    Door2.GetComponent<ModelButton>().MyOnClick.AddListener(DoorEvent);
    //收银机
    var cashier = transform.Find("mushroom/cash_register");
    var cashier_eyes = cashier.Find("Ba_wu_4").GetComponent<SpriteRenderer>();
    eyes_sprite2 = cashier_eyes.sprite;
    var cashier_Node = cashier.Find("YinFu3").GetComponent<ParticleSystem>();
    // Static, so the last BarEvents to run Awake decides which particle system it points to.
    notes = cashier_Node;
    cashier.GetComponent<ModelButton>().MyOnClick.AddListener(delegate ()
    {
      if (IsCompleted)
      {
        IsCompleted = false;
        cashier_eyes.sprite = eyes_sprite;
        cashier_eyes.transform.DOPunchPosition(Vector3.up * 0.2f, 1F).onComplete = delegate ()
        {
          cashier_eyes.sprite = eyes_sprite2;
          IsCompleted = true;
        };
      }
    });
    //摇椅
    var rocking_rocker = transform.Find("rocking_chair");
    Rocking_Chair_Vessel = rocking_rocker.GetComponentInChildren<Container>();
    // Paused and kept alive with SetAutoKill(false) so Restart can replay it after it finishes.
    // One run lasts 0.5 + 3×1 + 3×1.3 + 1 = 8.4 seconds.
    Sequence sequence = DOTween.Sequence();
    sequence.Pause();
    sequence.Append(rocking_rocker.DORotate(Vector3.forward * 15, 0.5f).SetEase(Ease.OutQuad));
    sequence.Append(rocking_rocker.DORotate(Vector3.back * 15, 1).SetLoops(3, LoopType.Yoyo).SetEase(Ease.InOutQuad));
    sequence.Append(rocking_rocker.DORotate(Vector3.forward * 15, 1.3f).SetLoops(3, LoopType.Yoyo).SetEase(Ease.InOutQuad));
    sequence.Append(rocking_rocker.DORotate(Vector3.zero, 1).SetEase(Ease.InOutQuad));
    sequence.SetAutoKill(false);
    rocking_rocker.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      sequence.Restart();
      AudionManager.GetInstance().PlaySound(7, true);
    });
    // Same reaction as a click when something finishes coming into the chair's Container.
    Rocking_Chair_Vessel.ComeCompletedEvents.AddListener(() =>
    {
      sequence.Restart();
      AudionManager.GetInstance().PlaySound(7, true);
    });
    //开灯
    string name1 = null;
    string name2 = null;
    string name3 = null;
    UnityArmatureComponent uac1 = transform.Find("Vessels/bar/Armature").GetComponent<UnityArmatureComponent>();
    UnityArmatureComponent uac2 = transform.Find("Vessels/bar/Armature (1)").GetComponent<UnityArmatureComponent>();
    UnityArmatureComponent uac3 = transform.Find("Vessels/bar/Armature (2)").GetComponent<UnityArmatureComponent>();

    uac1.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {

      // The first click fades to "mo" because no state exists yet. After that the captured name
      // decides: "mo" goes to "hd", anything else goes to "mo", so clicks alternate mo, hd, mo.
      animationState = uac1.animation.FadeIn(animationState == null ? "mo" : name1 == "mo" ? "hd" : "mo", 0.2f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
      name1 = animationState.name;
      print(name1);

    });
    uac2.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      animationState2 = uac2.animation.FadeIn(animationState2 == null ? "mo" : name2 == "mo" ? "hd" : "mo", 0.2f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
      name2 = animationState2.name;
    });
    uac3.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      animationState3 = uac3.animation.FadeIn(animationState3 == null ? "mo" : name3 == "mo" ? "hd" : "mo", 0.2f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
      name3 = animationState3.name;
    });
    //收银机下掉口
    var cash_register_btn = cashier.Find("Ba_wu_7");
    cash_register_btn.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      Cash_Register_State = !Cash_Register_State;
      // Alternates the local Y between -0.7 when open and -1 when closed.
      cash_register_btn.DOLocalMoveY(Cash_Register_State ? -0.7f : -1, 0.3f);
    });

    var cellar = transform.Find("Batai3_12/Batai3_13");
    cellar.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      Cellar_State = !Cellar_State;
      // Alternates between local (0.6, 1.06, 0) and the local origin.
      cellar.DOLocalMove(Cellar_State ? new Vector3(0.6f, 1.06f, 0) : Vector3.zero, 0.3f);

    });
    //通道
    var Passage = transform.Find("Passage");
    var Passage_SR = Passage.GetComponent<SpriteRenderer>();

    Passage.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      // If the current sprite is neither of the two, the first click sets Passage_sprite.
      Passage_SR.sprite = Passage_SR.sprite == Passage_sprite ? Passage_sprite2 : Passage_sprite;
    });
    var big_door = transform.Find("BigDoor").GetComponent<SpriteRenderer>();
    big_door.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
    {
      big_door.sprite = big_door.sprite == Big_Door_Spr ? Big_Door_Spr2 : Big_Door_Spr;
    });
    //烟
    var smoke = Resources.Load<GameObject>("smoke");
    for (int i = 0; i < Pots.Count; i++)
    {
      var item = Pots[i];
      // Declared inside the loop, so each pot's listeners share their own smoke_clone and item.
      GameObject smoke_clone = null;
      item.ComeInEvents.AddListener(()=>{
        // Smoke appears only if the pot's first child is under a hearth whose fire is active. It
        // is parented to that child at local zero.
        if ((Fire1.activeSelf && item.transform.GetChild(0).IsChildOf(Hearth1))||(Fire2.activeSelf && item.transform.GetChild(0).IsChildOf(Hearth2)))
        {
          smoke_clone=Instantiate(smoke, item.transform.GetChild(0));
          smoke_clone.transform.localPosition=Vector3.zero;
        }
      });
      item.ComeOutEvents.AddListener(()=>{
        if (smoke_clone != null)
        {
          // The smoke fades out two seconds after the pot leaves.
          Destroy(smoke_clone,2);
        }
      });
    }
  }

  /// <summary>
  /// Both doors share one state. Opening offsets door by (-1, 1.6) and door2 by (1, -1.6) in world
  /// space over 0.3 seconds.
  /// </summary>
  void DoorEvent()
  {
    DoorState = !DoorState;
    Door.DOMove(DoorState ? pos1 + new Vector3(-1, 1.6f, 0) : pos1, 0.3f);
    Door2.DOMove(DoorState ? pos2 + new Vector3(1, -1.6f, 0) : pos2, 0.3f);
  }
  /// <summary>
  /// Flips whatever object it is given between active and inactive.
  /// </summary>
  public void SetAcitve(GameObject game)
  {
    game.SetActive(!game.activeSelf);
  }
}
