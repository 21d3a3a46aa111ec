/*
 * Switches the view between a hub scene keyed "Choice" and room scenes, each a GameObject that is
 * switched on or off. Start pairs names with scene objects and fills a table of per-scene camera
 * limits, positions and luminance. ToScene applies a room's values, then a coroutine waits for
 * LoadingPanel to be hidden elsewhere before it activates the room and moves the ScrollItems into
 * it. BackScene stores the room's camera position and restores the Choice values, and a coroutine
 * returns items to the inventory grid before it reactivates Choice. Unpaid players see ads and a
 * play counter, and Start also loads food prefabs and a tab-separated food table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Util;
using UnityEngine.Events;
using UnityEngine.UI;

public class SceneContrl : MonoBehaviour {
	/// <summary>
	/// Static so other scripts can read the current scene's luminance; ToScene and BackScene
	/// overwrite it from SceneData.
	/// </summary>
	public static float NowLuminance = 0.9f;
	/// <summary>
	/// Maps a scene key to its root GameObject and is built in Start from sceneNames; Add throws on
	/// a duplicate name, and a lookup throws on an unknown key.
	/// </summary>
	private Dictionary<string, GameObject> SceneDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Per-scene camera bounds, position and luminance. Entries are structs, so BackScene replaces
	/// a whole entry instead of editing one field.
	/// </summary>
	public Dictionary<string, SceneData> SceneDataDic = new Dictionary<string, SceneData>();

	public GameObject MainCamera;
    private GameObject CanvasGb;
    public MoveCamera moveCamera;
    private DayandNight BG_contrl;
	public GameObject LoadingPanel;
    public GameObject CountPanel;
    public GameObject TimerPanel;
	/// <summary>
	/// Cached on first use by FindObjectsOfType, which returns only active objects, so ScrollItems
	/// that appear later are not in the array.
	/// </summary>
	private ScrollItem[] items;

    public List<AudioClip> clips = new List<AudioClip>();
	public SceneName[] sceneNames;


	[Header("场景加载结束后的回调")]
	[SerializeField]
	public UnityEvent LoadedScene;
    public UnityEvent GetGround;

	public UnityEvent _backScene;

	void Start () {
        string deviceModel = SystemInfo.deviceModel.ToLower().Trim();

		// Creating the events when they are absent keeps the AddListener calls here and in other
		// scripts from hitting null.
		if (LoadedScene == null)
			LoadedScene = new UnityEvent();

        if (GetGround == null)
            GetGround = new UnityEvent();

		if (_backScene == null)
			_backScene = new UnityEvent();


		for (int i = 0; i < sceneNames.Length; i++)
		{
			SceneDic.Add(sceneNames[i].Name,sceneNames[i].Scene);
		}

		moveCamera = MainCamera.GetComponent<MoveCamera>();

		BG_contrl = MainCamera.GetComponent<DayandNight>();

		scrollAnimation.sceneContrl = this;
		
		// Arguments are MaxLeft, MaxRight, ToleranceValue, camera position and luminance.
		// Vector3.back*10 is (0, 0, -10), so each room first opens with the camera at x 0. Keys
		// must also exist in sceneNames for ToScene to find both entries.
		SceneDataDic.Add("Bedroom",new SceneData(-19f,19.4f,1f,Vector3.back*10,1f));
		SceneDataDic.Add("Warehouse",new SceneData(-19f,24.6f,1.6f,Vector3.back*10,1f));
		SceneDataDic.Add("Choice",new SceneData(-34,33.5f,0.5f,Vector3.back*10,0.9f));
		SceneDataDic.Add("Bar",new SceneData(-18.4f,14.5f,1.6f,Vector3.back*10,1f));
		SceneDataDic.Add("Hall",new SceneData(-16f,19f,1.6f,Vector3.back*10,1f));
		SceneDataDic.Add("HawkerStalls",new SceneData(-28f,29f,1.6f,Vector3.back*10,1f));
		SceneDataDic.Add("Diningroom",new SceneData(-25,22,2f,Vector3.back*10,0.5f));
		SceneDataDic.Add("SunshineRestaurant",new SceneData(-18.8f,17.8f,1f,Vector3.back*10,1f));




		//加载场景
		LoadedScene.AddListener(()=>{
			BG_contrl.Init();
		});

        for (int i = 0; i < clips.Count; i++)
        {
            AudionManager.GetInstance().AddSound(clips[i]);
        }

        // Must run before anything reads the static food prefabs or FoodDatas.
        ToFoodData();
        ChangeClothFx = GameObject.Find("ChangeClothes");
        buyContrl.payed();
    }
	/// <summary>
	/// Counts ToScene calls: ads start from the second entry, and the rating dialog appears when it
	/// equals 2.
	/// </summary>
	public int count = 0;
    public GameObject gb;
    [SerializeField]
    private BuyContrl buyContrl;
    public ScrollAnimation scrollAnimation;
	public void ToScene(string SceneName)
    {
		
		count++;
	
		// Static flag marking a transition in progress; _ToScene clears it at the end.
		LoadingScene = true;
		moveCamera.enabled = true;

		if (items == null)
			items = FindObjectsOfType<ScrollItem>();

		// Sends any item not under a Grid-named parent back to the inventory before the room
		// changes; ToGrid also records that item's state for its current scene.
		for (int i = 0; i < items.Length; i++)
		{
			if(!items[i].transform.parent.name.Contains("Grid"))
				items[i].ToGrid();
		}

        // Unpaid path: the counter is read before Reduce is called, so TimerPanel appears and
        // clicks are blocked on an entry made while the counter is already 0 or below, and the
        // room still opens.
        if (!Buy.GetInstance().Payed)
        {
			if(count>1)
            AdMagr.GetInstance().Show();
			print(TimeManager.GetInstance().GetCount());
            if (TimeManager.GetInstance().GetCount() <= 0)
            {
                TouchItem.CantClick = true;
                TimerPanel.SetActive(true);
            }
            TimeManager.GetInstance().Reduce();
        }

		MyFlurry.LogEvent(GetSceneName(SceneName),true);
        
		MainCamera.transform.SetParent(SceneDic[SceneName].transform);
		LoadingPanel.SetActive(true);
		// Throws if SceneName has no SceneData entry.
		SceneData data = SceneDataDic[SceneName];

        //场景参数
        moveCamera.enabled = true;
        moveCamera.Left = data.MaxLeft;
        moveCamera.Right = data.MaxRight;
        moveCamera.ToleranceValue = data.ToleranceValue;
        MainCamera.transform.position = data.CameraPos;
        NowLuminance = data.Luminance;
        BG_contrl.Gamma();



        StartCoroutine(_ToScene(SceneName));
		
	}



	IEnumerator _ToScene(string SceneName)
    {
        print(SceneDic[SceneName].activeSelf.ToString() + SceneName);
        // Choice is hidden at once, while the target room stays inactive until the loading panel
        // closes.
        SceneDic["Choice"].SetActive(false);
        scrollAnimation.OpenBtn.SetActive(true);

		// Assigns the panel's active state to AdMagr.isClose every frame and loops while it is
		// true, so the coroutine continues only after some other code hides LoadingPanel.
		while (AdMagr.isClose = LoadingPanel.activeSelf)
			yield return null;



		SceneDic[SceneName].SetActive(true);

		// The two waits add up to 0.4 s between activating the room and placing the items.
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.3f);

		if (items == null)
			items = FindObjectsOfType<ScrollItem>();


		// GetGround runs before ToScene for each item; items with no saved data for this room stay
		// in the grid.
		for (int i = 0; i < items.Length; i++)
		{
			items[i].transform.GetComponent<OrderContrl>().GetGround();
			items[i].ToScene(SceneName);
		}
		moveCamera._Init();
		LoadingScene = false;

		// Shown only on the second room entry, in Chinese or English depending on
		// CommonUtil.IsChinese. The callback is set before the dialog opens so that the button
		// choice reaches Estimate.
		if(count ==2) {
            string[] contentArr = new string[4];
            if (CommonUtil.IsChinese())
            {
                contentArr[0] = "请给个好评吧";
                contentArr[1] = "有了大家的支持我们会更加努力的做出更多的精品游戏，动动小手给个好评吧，谢谢!";
                contentArr[2] = "稍后提醒";
                contentArr[3] = "给好评";
            }
            else
            {
                contentArr[0] = "Rate this game";
                contentArr[1] = "Rate this game please! We appreciate your comments as they means a lot to us!";
                contentArr[2] = "Remind Me Later";
                contentArr[3] = "Rate it Now";

            }

            MyAlert.CallBack = Estimate.OnRateDialogButton;

            MyAlert.GetInstance().ShowAlertDialog(contentArr);
		}
    }








    /// <summary>
    /// Reverse of ToScene: disables camera dragging, clears the timer block and fires _backScene,
    /// which ScrollAnimation uses to close its tray.
    /// </summary>
    public void BackScene(string NowScene)
	{
		LoadingScene = true;
		moveCamera.enabled = false;

		_backScene.Invoke();
        TimerPanel.SetActive(false);
        TouchItem.CantClick = false;

        
		if (count == 2) {
			MyFlurry.LogEvent("第二个房间退出之后");
		}

		if (!Buy.GetInstance().Payed)
        {
			print("剩余次数" + TimeManager.GetInstance().GetCount());
            // CountPanel is shown while the counter is zero or more; Update hides it again once
            // the counter is negative or the game is bought.
            if (TimeManager.GetInstance().GetCount() >= 0)
            {
                CountPanel.SetActive(true);
                gb.SetActive(true);
            }
            AdMagr.GetInstance().Show();
        }
        MyFlurry.EndTimeEvent(GetSceneName(NowScene));

        if (items == null)
			items = FindObjectsOfType<ScrollItem>();

		

        LoadingPanel.SetActive(true);

        SceneData data = SceneDataDic[NowScene];

        // Saves where the player left the room, with y forced to 0. A camera at (5.2, 0.3, -10) is
        // stored as (5.2, 0, -10), and the next ToScene for this room starts there.
        var pos = MainCamera.transform.position;
        pos.y = 0;
        SceneDataDic[NowScene] = new SceneData(data.MaxLeft,data.MaxRight,data.ToleranceValue,pos,NowLuminance);


        // Choice values are applied at once while the room is still active; the visible switch
        // happens in _BackScene.
        SceneData SceneData = SceneDataDic["Choice"];
        
        moveCamera.Left = SceneData.MaxLeft;
        moveCamera.Right = SceneData.MaxRight;
        moveCamera.ToleranceValue = SceneData.ToleranceValue;
        MainCamera.transform.position = SceneData.CameraPos;
        NowLuminance = SceneData.Luminance;
		moveCamera._Init();
        BG_contrl.Gamma();
        moveCamera.FingerID = int.MinValue;

        MainCamera.transform.SetParent(SceneDic["Choice"].transform);
        BG_contrl.Gamma();
        StartCoroutine(_BackScene(NowScene));
	}

	/// <summary>
	/// Runs 1.7 s after BackScene. It relies on items already being cached, which BackScene
	/// guarantees.
	/// </summary>
	IEnumerator _BackScene(string NowScene)
	{
		

		yield return new WaitForSeconds(1.7f);

		for (int i = 0; i < items.Length; i++)
		{
			if(!items[i].transform.parent.name.Contains("Grid"))
			items[i].ToGrid();
		}

		SceneDic[NowScene].SetActive(false);

		// Same wait as in _ToScene: continues once LoadingPanel is hidden elsewhere.
		while(AdMagr.isClose = LoadingPanel.activeSelf)
			yield return null;
		scrollAnimation.OpenBtn.SetActive(false);


		SceneDic["Choice"].SetActive(true);
		// Items with data saved for Choice move there; the others stay in the grid.
		for(int i = 0;i<items.Length;i++){
			items[i].ToScene("Choice");
		}
		LoadingScene = false;
	}



    /// <summary>
    /// Maps scene keys to Chinese display names used as analytics event names; ToScene starts a
    /// timed event with the name and BackScene ends it. An unknown key yields an empty string.
    /// </summary>
    private string GetSceneName(string SceneName)
    {
        string SceneCNName = "";
        switch (SceneName)
        {
            case "Choice":
                SceneCNName = "选择页面";
                break;
            case "Warehouse":
                SceneCNName = "仓库";
                break;
            case "Bedroom":
                SceneCNName = "卧室";
                break;
            case "Bar":
                SceneCNName = "吧台";
                break;
            case "Hall":
                SceneCNName = "大厅";
                break;
            case "HawkerStalls":
                SceneCNName = "大排档";
                break;
            case "Diningroom":
                SceneCNName = "露天餐厅";
                break;
            case "SunshineRestaurant":
                SceneCNName = "阳光餐厅";
                break;
        }
        return SceneCNName;
    }

    // Update is called once per frame
    void Update () {
        // Polled every frame so CountPanel hides as soon as the counter drops below zero or a
        // purchase completes.
        if (TimeManager.GetInstance().GetCount() < 0|| Buy.GetInstance().Payed)
        {
            CountPanel.SetActive(false);
        }
	}

    public static int MakeFoodCount;

    
    public static GameObject FoodPrefab;
    public static GameObject FoodPrefab2;
    public static GameObject FoodPrefab3;
    public static GameObject FoodPrefab4;
    public static GameObject FoodPrefab5;

    public static Sprite[] Food_sprites;

    /// <summary>
    /// One list per text line, with its cells split on tabs.
    /// </summary>
    public static List<List<string>> FoodDatas = new List<List<string>>();
    private static GameObject ChangeClothFx;


    /// <summary>
    /// Loads food prefabs and sprites from Resources and parses FoodData as tab-separated rows.
    /// Rows are appended to the static list without clearing it. A trailing newline yields a final
    /// row holding one empty string, and a carriage return before each newline would stay in the
    /// last cell.
    /// </summary>
    void ToFoodData()
    {
        FoodPrefab = Resources.Load<GameObject>("Prefabs/food");
        FoodPrefab2 = Resources.Load<GameObject>("Prefabs/Yinliao_1");
        FoodPrefab3 = Resources.Load<GameObject>("Prefabs/pisa");
        FoodPrefab4 = Resources.Load<GameObject>("Prefabs/Hanbao1_1");
        FoodPrefab5 = Resources.Load<GameObject>("Prefabs/Yimian1_1");

        Food_sprites = Resources.LoadAll<Sprite>("Food/Hechengshiwu_3");
       
        TextAsset TxtAsset = Resources.Load<TextAsset>("FoodData");

        string[] TxtList = TxtAsset.text.Split('\n');

        for (int i = 0; i < TxtList.Length; i++)
        {
            string[] sArray = TxtList[i].Split('\t');
            List<string> list = new List<string>();
            for (int j = 0; j < sArray.Length; j++)
            {
                list.Add(sArray[j]);
            }
            FoodDatas.Add(list);
        }
        // The TextAsset is unloaded once parsed, because only FoodDatas is kept.
        Resources.UnloadAsset(TxtAsset);

    }

    public static bool LoadingScene = false;

	/// <summary>
	/// Shows the change-clothes effect at pos for 2 s. It relies on Start having found the
	/// ChangeClothes object. Turning it off first lets a repeated call re-enable it at the new
	/// position.
	/// </summary>
	public static IEnumerator PlayChangeClothFx(Vector2 pos)
	{
        
            ChangeClothFx.SetActive(false);
        ChangeClothFx.transform.position = pos;
       
       
        ChangeClothFx.SetActive(true);

        yield return new WaitForSeconds(2f);
        ChangeClothFx.SetActive(false);
    }
}

/// <summary>
/// Inspector pairing of a scene key with its root GameObject; Start reads these into SceneDic.
/// </summary>
[System.Serializable]
public class SceneName
{
	public string Name;
	public GameObject Scene;
}

/// <summary>
/// Camera limits, camera start position and luminance for one scene.
/// </summary>
public struct SceneData{
	
	public float MaxLeft;
	public float MaxRight;
	public float ToleranceValue;
	//相机所在位置
	public Vector3 CameraPos;
	//美术光
	public float Luminance;
	public SceneData(float MaxLeft,float MaxRight,float ToleranceValue,Vector3 CameraPos,float Luminance){
		this.MaxLeft = MaxLeft;
		this.MaxRight = MaxRight;
		this.ToleranceValue = ToleranceValue;
		this.CameraPos = CameraPos;
		this.Luminance = Luminance;
	}
	
}
