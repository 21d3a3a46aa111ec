/*
 * Moves a draggable object between an inventory grid inside a ScrollRect and the scene. Dragging a
 * grid item upward past a threshold detaches it into the scene, and releasing a scene item over
 * the inventory collider inserts it back into the grid, ordered by x. ToGrid and ToScene make the
 * same moves on scene changes, using OrderContrl to store and restore the item's transform per
 * scene root name. Grid items and their children get layer 9, and scene items get layer 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;
using Util;

[RequireComponent(typeof(ModelDrag))]
public class ScrollItem : MonoBehaviour {
	//自身的拖拽脚本
	private ModelDrag Drag;
	//背包里的容器
	private RectTransform GridRect;
	//这个Item是否可以移动
	private bool canMove;
	//背包的碰撞体
	private BoxCollider ScrollSR;
	//滚动组件的结束点
	public Vector2 endPos;
	//是否背包里四周已有物体
	private bool isDragIn;
	/// <summary>
	/// Drag.TouchPOS captured on BeginEvent; OnTouchDrag measures the upward pull from it.
	/// </summary>
	public Vector3 startTouchPos;
	//确定摁下的坐标
	public Vector3 touchPos;
	//滚动组件
	private ScrollRect scroll;
	[Header("拖拽出去的回调")]
	public UnityEvent OutEvent;
	//背包
	private Transform Grid;
	//碰撞体
	private BoxCollider this_Coll;
	private OrderContrl order;
	//相机移动
	private DragMoveCam dragMoveCam;
	private character character;
	private FitScroll fitScroll;
	GameObject yz;

	//拖拽到取消物体的动画
	public Tweener tweener;
	private AudioSource source;
	void Start () {
		Drag = GetComponent<ModelDrag>();
		order = GetComponent<OrderContrl>();
		dragMoveCam=GetComponent<DragMoveCam>();
		character = GetComponent<character>();
		//找到组件
		scroll = GameObject.Find("Scroll View").GetComponentInParent<ScrollRect>();
		this_Coll = order.box;
		ScrollSR = GameObject.Find("Banshi_4").GetComponent<BoxCollider>();
		Grid = scroll.transform.GetChild(0);
		GridRect = Grid.GetComponent<RectTransform>();
        fitScroll = Grid.GetComponent<FitScroll>();
		yz = transform.Find("yizi").gameObject;

		//添加监听和检查区域
		Drag.BeginEvent.AddListener(()=>{
			startTouchPos = Drag.TouchPOS;
		});
		Drag.BeginEvent.AddListener(OnTouchDrag);
		Drag.DragEvent.AddListener(()=>{OnTouchDrag();});
		Drag.OverEvent.AddListener(MouseUp);
		// The starting endPos is the item's anchored position in the grid when the scene starts.
		endPos = GetComponent<RectTransform>().anchoredPosition;
		source = GetComponent<AudioSource>();
        
    }

	void Update () {


    }

	public void OnTouchDrag()
    {
		touchPos = Drag.TouchPOS;
		// Inside the grid, the first drag events only switch off camera dragging, ordering and the
		// character script.
		if (transform.parent == Grid) {
                isDragIn = false;
		    //取消相机移动
            dragMoveCam.canMove = false;
			Drag.isClick = false;
			order.enabled = false;
			character.enabled = false;
			if (!Drag.Canmove) {
				// Pull threshold: starting at y 2.0, a touch at 2.6 gives 0.6 and returns. At 3.1
				// Canmove turns on, and the next drag event takes the branch below, which detaches
				// the item.
				if (touchPos.y- startTouchPos.y < 1) {
					return;
				} else {
					Drag.Canmove = true;
				}

			} else {
				//设置父物体为空节点
				order.SetNullParent();
                    // Detaching re-enables camera dragging and the character, removes the item
                    // from FitScroll's list and turns the ScrollRect off so the drag no longer
                    // scrolls the grid.
                    Drag.isClick = true;
				Drag.Canmove = true;
				tweener.Kill();
				dragMoveCam.canMove = true;
				character.enabled = true;
				fitScroll.MinusCharacter(transform);
				scroll.enabled = false;
				yz.SetActive(false);
				OutEvent.Invoke();
				order.enabled = true;
				if (!source.isPlaying)
					source.Play();
			}
		} else {
			// Scene items can always move; isDragIn records whether the item's box overlaps the
			// inventory collider.
			Drag.Canmove = true;
			dragMoveCam.canMove = true;
			Drag.isClick = true;
			if (ScrollSR.bounds.Intersects(this_Coll.bounds))
				isDragIn = true;
		}
	}

	//松开的时候执行的方法
	private void MouseUp()
	{
		// Only while the grid is visible: a scene item released over the inventory collider joins
		// the grid. Its saved data is removed first, while transform.root still names the scene.
		if (Grid.gameObject.activeSelf == true) {
			transform.DOScale(1,0.1f);
			if(Input.touchCount<=0) scroll.enabled = true;
			if (order.Intersects(ScrollSR.bounds, GetComponent<Collider>().bounds, ScrollSR.transform, this.transform) || ScrollSR.bounds.Intersects(this_Coll.bounds)) {
				if (transform.parent != Grid) {
					this.character.GeneralFace();
					order._RemoveDate(transform.root.name);
					Drag.Canmove = false;
					yz.SetActive(true);
					order.enabled = false;

                    transform.SetParent(Grid);

					// The item was just appended, so a childCount of 1 or less means it is alone
					// and sits at local (0, -1, 0).
					if(Grid.childCount<=1){
						transform.localPosition = Vector3.down;
						endPos = GetComponent<RectTransform>().anchoredPosition;
					}else{
						// Index childCount - 2 is the previous last item. If the new item is to
						// its right, it goes last, half that item's width further on: endPos (200,
						// 0) and width 100 give (250, 0). Otherwise it takes the index of the
						// first child at or to the right of it, half that child's width to the
						// left.
						if(transform.position.x > Grid.GetChild(Grid.childCount - 2).position.x)
                        {
							ScrollItem item = Grid.GetChild(Grid.childCount - 2).GetComponent<ScrollItem>();
							transform.SetAsLastSibling();
							endPos = new Vector2(item.endPos.x + item.GetComponent<RectTransform>().sizeDelta.x/2, item.endPos.y);
							transform.GetComponent<RectTransform>().anchoredPosition = endPos;
						}else{
							for(int i = 0;i<Grid.childCount;i++){
								if(transform.position.x <= Grid.GetChild(i).position.x){

									ScrollItem item = Grid.GetChild(i).GetComponent<ScrollItem>();
									 transform.SetSiblingIndex(i);
									endPos = new Vector2(item.endPos.x - item.GetComponent<RectTransform>().sizeDelta.x/2, item.endPos.y);
									transform.GetComponent<RectTransform>().anchoredPosition = endPos;
									break;
								}
							}
						}
					}
					// Keeps the x set above and forces local y and z to -1 and 0.
					transform.localPosition = new Vector3(transform.localPosition.x,-1,0);
					this_Coll.size = new Vector3(this_Coll.size.x,this_Coll.size.y,1);
                    #region 设置所有子物体的layer
                    List<GameObject> gb = new List<GameObject>();
                    CommonUtil.FindChild(transform, gb);
                    // Layer 9 marks the item and every child found by FindChild while it is in the
                    // grid; ToScene resets them to 0.
                    transform.gameObject.layer = 9;
                    print("输出一下");
                    for (int i = 0; i < gb.Count; i++)
                    {
                      
                        gb[i].layer = 9;
                    }
                    #endregion




                    //让物体一直在空间内
                    tweener.Kill();
					// FitScroll now counts this item; MinusCharacter removes it when the item
					// leaves.
					fitScroll.AddCharacter(transform);

				}

			}
			scroll.enabled = true;
		} else {
			// With the grid hidden, a release only stops OrderContrl's tweens.
			order.KillDotween();
		}
	}

	//到场景的方法
	public void ToScene(string Sn){
		// Null means nothing was saved for this scene, so the item stays where it is.
		ObjData _date = order._GetDate(Sn);
		if (_date != null) {
			tweener.Kill();
			order.enabled = true;
			Drag.Canmove = true;
			transform.SetParent(_date.Parent);
			if(_date.IsSleep)
			character.Sleep(0);
			#region 设置所有子物体的layer
			List<GameObject> gb = new List<GameObject>();
			CommonUtil.FindChild(transform, gb);
			transform.gameObject.layer = 0;
			for (int i = 0; i < gb.Count; i++)
			{

				gb[i].layer = 0;
			}
			#endregion

			// Restores the position, rotation and scale that ToGrid saved for this scene.
			transform.position = _date.Position;
			transform.eulerAngles = _date.eulerAngles;
			transform.localScale = _date.LocalScale;
			dragMoveCam.canMove = true;
			character.enabled = true;
			fitScroll.MinusCharacter(transform);
			yz.SetActive(false);

			// Items parented to a StartPos-named object run Fall, which waits one frame before
			// calling SetVessels.
			if(_date.Parent.name.Contains("StartPos"))
				IEnumeratorCenter.StartCoroutineTask(Fall());

			OutEvent.Invoke();
		}
	}

	private System.Collections.IEnumerator Fall()
    { 
		yield return null;
		order.SetVessels("toScene");
	}

	//到背包的方法
	public void ToGrid()
	{
		order.localScale = Vector3.one;
		if (transform.parent != Grid) {
            transform.gameObject.layer = 9;
            #region 设置所有子物体的layer
            List<GameObject> gb = new List<GameObject>();
            CommonUtil.FindChild(transform, gb);
            for (int i = 0; i < gb.Count; i++)
            {

                gb[i].layer = 9;
            }
            #endregion


            // Saves the item's state under transform.root.name before reparenting, because after
            // SetParent(Grid) the root is the inventory's. An item already in the grid drops its
            // saved data instead.
            order._SetDate(transform.root.name,character.isSleep);
			character.Init();
            transform.eulerAngles = Vector3.zero;
			Drag.Canmove = false;

			yz.SetActive(true);
			order.enabled = false;
			transform.SetParent(Grid);
			order.localScale = Vector3.one;
			// Same ordered insertion as in MouseUp: alone at local (0, -1, 0), after the previous
			// last item, or before the first child at or to the right of it.
			if(Grid.childCount<=1){
				transform.localPosition = Vector3.down;
				endPos = GetComponent<RectTransform>().anchoredPosition;
			}else{
				if(transform.position.x > Grid.GetChild(Grid.childCount - 2).position.x)
				{
					ScrollItem item = Grid.GetChild(Grid.childCount - 2).GetComponent<ScrollItem>();
					transform.SetAsLastSibling();
					endPos = new Vector2(item.endPos.x + item.GetComponent<RectTransform>().sizeDelta.x/2, item.endPos.y);
					transform.GetComponent<RectTransform>().anchoredPosition = endPos;
				}else{
					for(int i = 0;i<Grid.childCount;i++){
						if(transform.position.x <= Grid.GetChild(i).position.x){

							ScrollItem item = Grid.GetChild(i).GetComponent<ScrollItem>();
							 transform.SetSiblingIndex(i);
							endPos = new Vector2(item.endPos.x - item.GetComponent<RectTransform>().sizeDelta.x/2, item.endPos.y);
							transform.GetComponent<RectTransform>().anchoredPosition = endPos;
							break;
						}
					}
				}
			}
			transform.localPosition = new Vector3(transform.localPosition.x,-1,0);
			this_Coll.size = new Vector3(this_Coll.size.x,this_Coll.size.y,1);
			tweener.Kill();
			fitScroll.AddCharacter(transform);
		} else {
			order._RemoveDate(transform.root.name);
		}
	}
}
