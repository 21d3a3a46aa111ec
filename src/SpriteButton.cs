/*
 * Makes a sprite act as a touch button without physics. Each Update converts a beginning touch to
 * world space with the main camera and tests it against the SpriteRenderer's bounds. If SetTouchID
 * accepts the finger, MyOnClick fires once that frame. TouchID is cleared when that finger ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SpriteButton : TouchItem
{
    SpriteRenderer Sr;
    List<SpriteRenderer> AllSpriteBtn = new List<SpriteRenderer>();
    int MaxLayer = -10000;
    public UnityEvent MyOnClick;
    private void Start()
    {
        // Sr must be set here. If it is null, every Update logs errors.
        Sr = GetComponent<SpriteRenderer>();
        SpriteButton[] AllBtn = FindObjectsOfType<SpriteButton>();
        for (int i = 0; i < AllBtn.Length; i++)
        {
            AllSpriteBtn.Add(AllBtn[i].transform.GetComponent<SpriteRenderer>());
        }
    }
    protected override void Update()
    {
        //    点击之后执行
        if (SpriteBtn(Sr))
        {
            MyOnClick.Invoke();
        }

    }
    /// <summary>
    /// 2D按钮
    /// </summary>
    /// <param name="sr">精灵</param>
    bool SpriteBtn(SpriteRenderer sr)
    {
        if (sr != null)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    //在世界坐标中转换 注意相机渲染精灵中心在哪里
                    Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                    // bounds.Contains tests all three axes, so z is replaced with the sprite's own
                    // z and only x and y decide the hit.
                    Vector3 newPos = new Vector3(pos.x, pos.y, sr.transform.position.z);
                    if (sr.bounds.Contains(newPos))//检查点击生产新坐标位置是否在SpriteRenderer精灵范围内
                    {

                        // The method returns on the first touch it accepts, so touches after it in
                        // the same frame, including their Ended resets, are not checked that
                        // frame.
                        if (SetTouchID(Input.GetTouch(i).fingerId))
                        {
                            //执行代码,注意如果写On Touch 每帧都会运行，在if以外的代码就挂男人了
                            return true;
                        }
                    }
                }
                //手松开之后复位
                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    // Only the finger this button holds frees it.
                    if (TouchID == Input.GetTouch(i).fingerId)
                    {

                        TouchID = int.MinValue;
                    }
                }
            }
        }
        else
        {
            // The error is logged on every frame while the sprite is missing.
            new LogError("精灵参数为空!!!", 60);
            Debug.LogError("你调用了精灵按钮，但是精灵参数为空，请检查，你是否传进了一个空的SpriteRender组件");
        }



        return false;

    }
}
