/*
 * Runs a purchase panel: Awake picks one of two sprites for each of three images by language and
 * wires the Bg/CloseBtn child to Close, while every frame Update copies the price text from the
 * Buy singleton and calls payed. Once Buy reports Payed, payed hides ShopBtn and clicks the close
 * button, so the panel shuts itself each time it is enabled after a purchase. Open and Close show
 * or hide the panel and go2, and pause or resume moveCamera unless the root object is named
 * "Choice".
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class BuyContrl : MonoBehaviour
{
    public Text Pricetext;
    private bool isPalyed;
    public Image image;
    public Image image2;
    public Image image3;
    public Sprite[] sprites;
    public Sprite[] sprites2;
    public Sprite[] sprites3;
    public GameObject ShopBtn;
    Transform Canvas;
    Button closebutton;

    public GameObject go2;

    public MoveCamera moveCamera;
    private void Awake()
    {
        // Index 0 is used when CommonUtil.IsChinese() is true and index 1 otherwise, so each
        // sprite array needs at least two entries.
        if(CommonUtil.IsChinese())
        {
            image.sprite= sprites[0];
            image2.sprite= sprites2[0];
            image3.sprite= sprites3[0];
        }
        else
        {
            image.sprite = sprites[1];
            image2.sprite = sprites2[1];
            image3.sprite = sprites3[1];
        }
        image.SetNativeSize();
        image2.SetNativeSize();
        image3.SetNativeSize();
        var _=Buy.GetInstance();
        Canvas = transform.parent;
        closebutton = transform.Find("Bg/CloseBtn").GetComponent<Button>();
        closebutton.onClick.AddListener(Close);
    }

    void OnEnable()
	{
		MyFlurry.LogEvent("打开购买界面");
	}

    void Update()
    {
        Pricetext.text = Buy.GetInstance().Price;
         payed();
    }

    public void payed()
    {
        // Covers a call to payed made before Awake has found the close button, for example while
        // the panel is still inactive.
        if (closebutton == null)
        {
            closebutton = transform.Find("Bg/CloseBtn").GetComponent<Button>();
            closebutton.onClick.AddListener(Close);
        }
        if (Buy.GetInstance().Payed && ShopBtn != null)
        {
            ShopBtn.SetActive(false);
            closebutton.onClick.Invoke();
            if (go2 != null)
            {
                go2.SetActive(false);
            }
            TouchItem.CantClick = false;
        }
    }

    void Close()
{
    gameObject.SetActive(false);

    // 只在非 Choice 场景时解锁相机
    if (transform.root.name != "Choice" && moveCamera)
    {
        moveCamera.enabled = true;
    }

    if (go2 != null)
    {
        go2.SetActive(false);
    }
}

public void Open()
    {
        gameObject.SetActive(true);
        if (transform.root.name != "Choice" && moveCamera)
        {
            moveCamera.enabled = false;
        }
        if (go2 != null)
        {
            go2.SetActive(true);
        }
    }

    public void Pay(string productId)
    {
        Debug.Log("clicked " + productId);
        TimeManager.GetInstance().SetCount(3);
        HuaweiIAHelper.GetInstance().Buy("com.example.app.fullversion");
    }

    public void LogEvent()
    {
    }
}
