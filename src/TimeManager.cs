/*
 * Keeps a counter in PlayerPrefs under "count" and, once it runs out, a refresh moment stored as
 * JSON under "RefreshTime". A coroutine updates the current time every second. When the counter is
 * at zero or below and that moment has passed, it writes 3 and re-enables TouchItem clicks. Reduce
 * starts a new four-hour wait when the counter reaches zero.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 在这个游戏中，到时间刷新次数
/// </summary>
public class TimeManager : MonoBehaviour {

    TimeSpan timeSpan = new TimeSpan(4, 0, 0);
    static TimeManager _Intsance;
    public TimeSpan CountDown()
    {
        return RefreshTime - NowTime;
    }
    public static TimeManager GetInstance()
    {
        // The scene is searched on every call, and a persistent object is created only when none
        // is found.
        _Intsance = FindObjectOfType<TimeManager>();
        if (_Intsance == null)
        {
            GameObject store = new GameObject("TimeManager");
            _Intsance = store.AddComponent<TimeManager>();
            DontDestroyOnLoad(store);
        }
        return _Intsance;
    }

    private void Awake()
    {
        GetRefreshTime();
        print(GetCount() + "前面的是次数" + RefreshTime + "RefreshTime");
        StartCoroutine(RefreshNowTime());
        NowTime = DateTime.Now;
    }

    DateTime NowTime;
    DateTime RefreshTime;
    IEnumerator RefreshNowTime()
    {
        while (true)
        {
            NowTime = DateTime.Now;
            yield return new WaitForSeconds(1);
            RefreshCount();
        }
    }
    void RefreshCount()
    {
        // Count is the cached value from GetCount, Reduce or Add; SetCount(3) writes PlayerPrefs
        // only, so Count changes only on the next GetCount.
        if (Count <= 0)
        {
            if (NowTime > RefreshTime)
            {
                SetCount(3);
                TouchItem.CantClick = false;
            }
        }
    }
    void GetRefreshTime()
    {
        string time = PlayerPrefs.GetString("RefreshTime");
        // Only strings longer than two characters are parsed; otherwise RefreshTime keeps its
        // previous value.
        if (time.Length > 2)
        {
            RefreshTime = JsonConvert.DeserializeObject<DateTime>(time);
        }
    }

    /// <summary>
    /// 重新开始倒计时，发放时间
    /// </summary>
    public void GiveARefreshTime()
    {
        // A refresh set at 10:00, for example, falls due at 14:00.
        RefreshTime = NowTime + timeSpan;
        print("RefreshTime" + RefreshTime);
        string time = JsonConvert.SerializeObject(RefreshTime);
        PlayerPrefs.SetString("RefreshTime", time);
        print("RefreshTime" + RefreshTime);
    }

    int Count;

    public int GetCount()
    {
        Count = PlayerPrefs.GetInt("count");
        return Count;
    }

    public void SetCount(int count)
    {
        PlayerPrefs.SetInt("count", count);
    }

    /// <summary>
    /// Works from the cached Count, so GetCount must run first; a Count of 1 becomes 0, is saved,
    /// and starts the refresh wait.
    /// </summary>
    public void Reduce()
    {
        Count--;
        SetCount(Count);
        if (Count <= 0)
        {
            GiveARefreshTime();
        }
    }

    public void Add()
    {
        Count++;
        SetCount(Count);
    }
}
