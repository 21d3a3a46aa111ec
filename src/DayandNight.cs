/*
 * Switches each scene between day and night and sets a dark overlay from the room's light level.
 * The static SkyState is shared by every instance: even means day and odd means night. Each switch
 * method increments it and redraws only its own scene's sprites, while Init redraws every scene
 * from the current value. Switching fades paired day and night sprites over 0.5 s and toggles sun
 * and moon objects. Gamma runs after each switch and relies on Dark, which is found in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class DayandNight : MonoBehaviour
{
	 /// <summary>
	 /// Only its parity is read, so switching twice returns to the starting look; Init must be
	 /// called to bring a scene in line with a value changed elsewhere.
	 /// </summary>
	 public static int SkyState;
	private SpriteRenderer Dark;
	[Header("选择页面夜晚的背景")] [SerializeField]
	SpriteRenderer BG_Choice_Night;
	[Header("选择页面白天的背景")] [SerializeField]
	SpriteRenderer BG_Choice_Day;
	[Header("选择页面的太阳和月亮")] [SerializeField]
	Transform SunAndMoon_Choice;
	[Header("选择页面的灯光")] [SerializeField]
	SpriteRenderer[] Lights;
	[Header("选择页面移动的云")] [SerializeField]
	SpriteRenderer MoveCloud;
	[Header("选择页面移动云的两个状态")] [SerializeField]
	Sprite MoveCloud_Day;
	[Header("选择页面移动云的两个状态")] [SerializeField]
	Sprite MoveCloud_Night;
	[Header("卧室白天的背景")] [SerializeField]
	SpriteRenderer BG_Day;
	[Header("卧室白天的背景")] [SerializeField]
	SpriteRenderer BG_Day2;
	[Header("卧室夜晚的背景")] [SerializeField]
	SpriteRenderer BG_Night;
	[Header("卧室夜晚的背景")] [SerializeField]
	SpriteRenderer BG_Night2;
	[SerializeField][Header("大庁夜晚")] SpriteRenderer night_bg_hall;
	[SerializeField][Header("大庁白天")] SpriteRenderer day_bg_hall;
	[Header("大庁的的太阳和月亮")] [SerializeField]
	Transform SunAndMoon_Hall;
	[Header("大排档夜晚")]
	[SerializeField]  List<SpriteRenderer> NightSprites = new List<SpriteRenderer>();
	[Header("大牌档白天")]
	[SerializeField] List<SpriteRenderer> DaySprites = new List<SpriteRenderer>();
	[SerializeField][Header("大排档太阳")] GameObject Sun_HawkerStalls;
	[SerializeField][Header("大排档月亮")] GameObject Moon_HawkerStalls;
	[Header("露天场景夜晚")]
	[SerializeField]  List<SpriteRenderer> NightSprites_lt = new List<SpriteRenderer>();
	[Header("露天场景白天")]
	[SerializeField] List<SpriteRenderer> DaySprites_lt = new List<SpriteRenderer>();
	[SerializeField][Header("露天场景的太阳")] GameObject Sun_lt;
	[SerializeField][Header("露天场景的月亮")] GameObject Moon_lt;
	[SerializeField][Header("露天场景白天的云")] SpriteRenderer Cloud_day_1;
	[SerializeField][Header("露天场景白天的云")] SpriteRenderer Cloud_day_2;
	[SerializeField][Header("露天场景夜晚的云")] SpriteRenderer Cloud_night_1;
	[SerializeField][Header("露天场景夜晚的云")] SpriteRenderer Cloud_night_2;
	void Start()
	{
		
		// The overlay is the SpriteRenderer on child Light; Gamma needs it, so it must not run
		// before Start.
		Dark = transform.Find("Light").GetComponent<SpriteRenderer>();
       

    }
    public void Init()
    {
		// Init touches every scene group at once, so each serialized reference must be assigned.
		SunAndMoon_Choice.GetChild(0).gameObject.SetActive(SkyState%2==0);
		SunAndMoon_Choice.GetChild(1).gameObject.SetActive(SkyState%2==1);
		// With SkyState 3, 3%2 is 1: the day background fades to 0 and the night one fades to 1.
		BG_Choice_Day.DOFade((1-SkyState%2),0.5f);
		BG_Choice_Night.DOFade(SkyState%2,0.5f);
		MoveCloud.sprite = SkyState % 2 == 0 ? MoveCloud_Day : MoveCloud_Night;
		for (int i = 0; i < Lights.Length; i++)
		{
			// Lamps fade in at night (alpha 1) and out by day (alpha 0).
			Lights[i].DOFade(SkyState%2,0.5f);
		}
	  
		BG_Day.DOFade(1-SkyState%2,0.5f);
		BG_Night.DOFade(SkyState%2,0.5f);
		BG_Day2.DOFade(1-SkyState%2,0.5f);
		BG_Night2.DOFade(SkyState%2,0.5f);
		
		for (int i = 0; i < NightSprites.Count; i++)
		{
			NightSprites[i].DOFade(SkyState%2==0?0:1,0.5f);
		}
		for (int i = 0; i < DaySprites.Count; i++)
		{
			DaySprites[i].DOFade(SkyState%2==1?0:1,0.5f);
		}
		Sun_HawkerStalls.SetActive(SkyState%2==0);
		Moon_HawkerStalls.SetActive(SkyState%2==1);
		for (int i = 0; i < NightSprites_lt.Count; i++)
		{
			NightSprites_lt[i].DOFade(SkyState%2==0?0:1,0.5f);
		}
		for (int i = 0; i < DaySprites_lt.Count; i++)
		{
			DaySprites_lt[i].DOFade(SkyState%2==1?0:1,0.5f);
		}
		Cloud_day_1.DOFade(SkyState%2==1?0:1,0.5f);
		Cloud_day_2.DOFade(SkyState%2==1?0:1,0.5f);
		Cloud_night_1.DOFade(SkyState%2==0?0:1,0.5f);
		Cloud_night_2.DOFade(SkyState%2==0?0:1,0.5f);
		Sun_lt.SetActive(SkyState%2==0);
		Moon_lt.SetActive(SkyState%2==1);
		night_bg_hall.DOFade(SkyState%2==0?0:1,0.5f);
		day_bg_hall.DOFade(SkyState%2==1?0:1,0.5f);
		SunAndMoon_Hall.GetChild(0).gameObject.SetActive(SkyState%2==0);
		SunAndMoon_Hall.GetChild(1).gameObject.SetActive(SkyState%2==1);
    }

    /// <summary>
    /// By day the overlay is cleared; at night its alpha is 1 minus the light level, so a level of
    /// 0.4 leaves alpha 0.6 and a level of 1 clears it.
    /// </summary>
    public void Gamma()
    {
	    if (SkyState % 2 == 0)
	    {
		    Dark.DOFade(0, 0.5f);
	    }
	    else
	    {
		    Dark.DOFade(1 - SceneContrl.NowLuminance, 0.5f);
	    }
    }
    /// <summary>
    /// Toggles one light, raises or lowers the shared light level by 0.072 according to its new
    /// state, then redraws the overlay; the _2 and _5 variants differ only in step, 0.25 and 0.1.
    /// </summary>
    public void LightSwitch_7(GameObject @object)
    {
	    @object.SetActive(!@object.activeSelf);
	    // Turning on adds and turning off subtracts the same step, so a full on/off cycle returns
	    // the level to where it was; the level is not clamped here.
	    SceneContrl.NowLuminance = @object.activeSelf ?SceneContrl.NowLuminance + 0.072f: SceneContrl.NowLuminance - 0.072f;
	    AudionManager.GetInstance().PlaySound(30, true);
	    Gamma();
    }
    public void LightSwitch_2(GameObject @object)
    {
	    @object.SetActive(!@object.activeSelf);
	    SceneContrl.NowLuminance = @object.activeSelf ?SceneContrl.NowLuminance + 0.25f: SceneContrl.NowLuminance - 0.25f;
	    AudionManager.GetInstance().PlaySound(30, true);
	    Gamma();
    }
    public void LightSwitch_5(GameObject @object)
    {
	    @object.SetActive(!@object.activeSelf);
	    SceneContrl.NowLuminance = @object.activeSelf ?SceneContrl.NowLuminance + 0.1f: SceneContrl.NowLuminance - 0.1f;
	    AudionManager.GetInstance().PlaySound(30, true);
	    Gamma();
    }

    public void LightSwitch_Choice()
    {
	    print("当前亮度"+SceneContrl.NowLuminance);
	    // Increments first, so the visuals below show the new state: from day (0), one press gives
	    // 1, which is night.
	    SkyState++;
	    SunAndMoon_Choice.GetChild(0).gameObject.SetActive(SkyState%2==0);
	    SunAndMoon_Choice.GetChild(1).gameObject.SetActive(SkyState%2==1);
	    BG_Choice_Day.DOFade((1-SkyState%2),0.5f);
	    BG_Choice_Night.DOFade(SkyState%2,0.5f);
	    MoveCloud.sprite = SkyState % 2 == 0 ? MoveCloud_Day : MoveCloud_Night;
	    for (int i = 0; i < Lights.Length; i++)
	    {
		   Lights[i].DOFade(SkyState%2,0.5f);
	    }
	    AudionManager.GetInstance().PlaySound(29, true);
	    print("当前亮度"+SceneContrl.NowLuminance);
	    Gamma();

    }
    public void SkySwitch_BedRoom()
    {
	    SkyState++;
	    AudionManager.GetInstance().PlaySound(29, true);
	    BG_Day.DOFade(1-SkyState%2,0.5f);
	    BG_Night.DOFade(SkyState%2,0.5f);
	    BG_Day2.DOFade(1-SkyState%2,0.5f);
	    BG_Night2.DOFade(SkyState%2,0.5f);
	    // Redraws the overlay so its darkness matches the new sky.
	    Gamma();
    }
    public void SkySwitch_hall()
    {
	    SkyState++;
	    AudionManager.GetInstance().PlaySound(29, true);
	    night_bg_hall.DOFade(SkyState%2==0?0:1,0.5f);
	    day_bg_hall.DOFade(SkyState%2==1?0:1,0.5f);
	    SunAndMoon_Hall.GetChild(0).gameObject.SetActive(SkyState%2==0);
	    SunAndMoon_Hall.GetChild(1).gameObject.SetActive(SkyState%2==1);
	    Gamma();
    }
    public void SkySwitch_HawkerStalls()
    {
	    SkyState++;
	    for (int i = 0; i < NightSprites.Count; i++)
	    {
		    NightSprites[i].DOFade(SkyState%2==0?0:1,0.5f);
	    }
	    for (int i = 0; i < DaySprites.Count; i++)
	    {
		    DaySprites[i].DOFade(SkyState%2==1?0:1,0.5f);
	    }
	    Sun_HawkerStalls.SetActive(SkyState%2==0);
	    Moon_HawkerStalls.SetActive(SkyState%2==1);
	    Gamma();
    }
    public void SkySwitch_lt()
    {
	    SkyState++;
	    AudionManager.GetInstance().PlaySound(29, true);
	    for (int i = 0; i < NightSprites_lt.Count; i++)
	    {
		    NightSprites_lt[i].DOFade(SkyState%2==0?0:1,0.5f);
	    }
	    for (int i = 0; i < DaySprites_lt.Count; i++)
	    {
		    DaySprites_lt[i].DOFade(SkyState%2==1?0:1,0.5f);
	    }
	    Sun_lt.SetActive(SkyState%2==0);
	    Moon_lt.SetActive(SkyState%2==1);
	    // Each outdoor cloud pair fades opposite to the other, as the backgrounds do.
	    Cloud_day_1.DOFade(SkyState%2==1?0:1,0.5f);
	    Cloud_day_2.DOFade(SkyState%2==1?0:1,0.5f);
	    Cloud_night_1.DOFade(SkyState%2==0?0:1,0.5f);
	    Cloud_night_2.DOFade(SkyState%2==0?0:1,0.5f);
	    Gamma();
    }
}
