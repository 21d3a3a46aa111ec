/*
 * Shows the time left until refresh, updated every second. As soon as a count is available or Buy
 * reports Payed, it spends one count through Reduce and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;



public class TimePanel : MonoBehaviour {

    private void OnEnable()
    {
    }

    public Image Tips;
    public Sprite Tips_en;
    void Start()
    {
        if (!Util.CommonUtil.IsChinese())
        {
            Tips.sprite = Tips_en;
        }
        TimeManager.GetInstance();
        StartCoroutine(ShowTime());
    }
    public Text TimeText;
    IEnumerator ShowTime()
    {
        while (true)
        {
            TimeSpan now = TimeManager.GetInstance().CountDown();
            // Parts are not zero-padded, so 1 hour 5 minutes 3 seconds shows as 1:5:3.
            TimeText.text = now.Hours + ":" + now.Minutes + ":" + now.Seconds;
            yield return new WaitForSeconds(1);
        }
    }
    private void Update()
    {
        if (TimeManager.GetInstance().GetCount() > 0||Buy.GetInstance().Payed)
        {
            TimeManager.GetInstance().Reduce();
            gameObject.SetActive(false);
        }
    }
}
