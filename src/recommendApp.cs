/*
 * Shows one recommended-app slot: another script assigns sprite, moreApp and Link, and Update
 * applies both sprites once both are set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
public class recommendApp : MonoBehaviour
{
    public Sprite sprite;
    public string Link;
    int count;
    Image image;
    Image image2;
    public Sprite moreApp;
    private void Start()
    {
        image = GetComponent<Image>();
         image2 = transform.GetChild(0).GetComponent<Image>();
        gameObject.AddComponent<Button>().onClick.AddListener(Btn);
    }
    private void Update()
    {
        // count limits this to one pass, so sprites assigned afterwards are not shown.
        if (sprite != null && count == 0&& moreApp!=null)
        {
            image.sprite = sprite;
            image.color = new Color(1, 1, 1, 1);
             transform.GetChild(0).gameObject.SetActive(true);
             image2.sprite = moreApp;
             image2.color = new Color(1, 1, 1, 1); 
             image2.SetNativeSize();
                image.SetNativeSize();
            image2.transform.localPosition = Vector3.zero;
            count++;
        }
        
    }
    public void Btn()
    {
        // Drops the first 20 characters of Link before passing it on, so Link must hold at least
        // 20 characters.
        if (Link.Length > 0)
        {
            MapOnClick.RateToOther(Link.Remove(0, 20), "com.huawei.appmarket");
               
        }
    }
}
