/*
 * Base component that remembers, for each scene key, where an object was: its parent, world
 * position, rotation, scale and a sleep flag. Init fills the dictionary from the StartData entries
 * set in the inspector. _SetDate adds a snapshot of the current transform or overwrites an
 * existing one, and _GetDate returns null for an unknown key. destroy raises OnDestroy_OfObj,
 * removes the collider from ColliderController's shared list and then destroys the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Util;



public class ObjProperty : MonoBehaviour
{
    protected float weight;
    public ObjType type;
    protected Collider2D Collider2d;
    protected bool IsDragon;
    public Dictionary<string, ObjData> ObjDataDic = new Dictionary<string, ObjData>();
    public List<StartParentData> StartData;
    public UnityEvent OnDestroy_OfObj;

    protected IEnumerator _Awake;
    public virtual void destroy()
    {
        OnDestroy_OfObj?.Invoke();
        if (Collider2d != null)
        {
            ColliderController.AreaList.Remove(Collider2d);
        }
        Destroy(gameObject);
    }
    public virtual void Init()
    {
        if (OnDestroy_OfObj == null)
        {
            // Creating the event here gives destroy and later listeners an object to work with.
            OnDestroy_OfObj = new UnityEvent();
        }
        if (StartData != null)
        {
            for (int i = 0; i < StartData.Count; i++)
            {
                // The start parent's position is combined with this object's own rotation and
                // scale. A duplicate Sn, or a second call to Init, makes Add throw.
                ObjData objData = new ObjData(StartData[i].StartParent, StartData[i].StartParent.position, this.transform.eulerAngles, this.transform.localScale,false);
                ObjDataDic.Add(StartData[i].Sn, objData);
            }
        }
    }

    public virtual void _SetDate(string SN,bool IsSleep=false)
    {
        Debug.Log(CommonUtil.ColorFormat(Color.blue, "Scene" + SN + "SetData"));
        Debug.Log(CommonUtil.ColorFormat(Color.blue, transform.parent + this.transform.position.ToString() + "SetData"));
        // The position is taken in world space, even though the parent is stored as well.
        ObjData objData = new ObjData(this.transform.parent, this.transform.position, this.transform.eulerAngles, this.transform.localScale, IsSleep);
        if (ObjDataDic.ContainsKey(SN))
        {
            ObjDataDic[SN]= objData;
        }
        else
        {
            ObjDataDic.Add(SN, objData);
        }
    }

    public virtual ObjData _GetDate(string SN)
    {
        if (ObjDataDic.ContainsKey(SN))
        {
            return ObjDataDic[SN];
        }
        return null;
    }

    public virtual void _RemoveDate(string Sn)
    {
        if(ObjDataDic.ContainsKey(Sn))
        ObjDataDic.Remove(Sn);
    }

}

[System.Serializable]
public class StartParentData
{
    public Transform StartParent;
    public string Sn;
}

/// <summary>
/// ObjData is a class, so _GetDate hands out the stored object itself, and any change a caller
/// makes to it changes the saved snapshot.
/// </summary>
public class ObjData
{
    public Transform Parent;
    public Vector3 Position;
    public Vector3 eulerAngles;
    public Vector3 LocalScale;
    public bool IsSleep;
    public ObjData(Transform Parent, Vector3 Position,Vector3 eulerAngles, Vector3 LocalScale,bool IsSleep)
    {
        this.Parent = Parent;
        this.Position = Position;
        this.eulerAngles = eulerAngles;
        this.LocalScale = LocalScale;
        this.IsSleep = IsSleep;
    }

}
