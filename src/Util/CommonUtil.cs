/*
 * Static helpers for touch input, scene loading, system-language checks, hierarchy searches and
 * rich-text coloring, callable without an instance. The touch helpers read Input's touch list
 * afresh on each call and use Camera.main to convert screen positions to world positions, so their
 * results depend on the touches of the current frame. The hierarchy searches take a list from the
 * caller and append to it depth first, returning that same list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace Util
{
    public class CommonUtil : MonoBehaviour
    {
        //手指ID
        private static int FingerID;

        /// <summary>
        /// 精灵按钮
        /// </summary>
        /// <param name="sr">精灵组件</param>

        public static bool SpriteBtn(SpriteRenderer sr)
        {
            // A null sprite skips the scan, reports through LogError and Debug.LogError, and ends
            // at the false return.
            if (sr != null)
            {
                // Only touches in the Began phase count, so a held finger gives true only on the
                // frame it lands; the first such touch inside the bounds returns at once.
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    // FingerID is overwritten for each began touch examined, so after a hit it
                    // holds the hitting finger's id. The world point takes the sprite's own z, so
                    // the bounds test rests on x and y alone.
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        //遍历所有手指点击，将手指ID赋值
                        FingerID = Input.GetTouch(i).fingerId;
                        //将鼠标点击位置的屏幕坐标转换为世界坐标
                        var pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                        //2D射线的原点
                        Vector3 pos2 = new Vector3(pos.x, pos.y, sr.transform.position.z);
                        //判断是否点击在BoxCollider上面
                        if (sr.bounds.Contains(pos2))
                        {
                            print("手指点击了！！！！" + sr.name);
                            return true;
                        }
                    }
                }
            }
            else
            {
                new LogError("精灵参数为空!!!", 60, null);
                Debug.LogError("你调用了精灵按钮，但是精灵参数为空，请检查，你是否传进了一个空的SpriteRender组件");
            }

            return false;
        }

        /// <summary>
        /// 点击射线
        /// </summary>
        public  static bool TouchRay(Vector3 pos, GameObject @object)
        {
            //射线
            RaycastHit hit;
            // The ray runs from Camera.main through screen point pos in 3D physics; the result is
            // true only when the nearest collider hit belongs to @object itself, so a closer
            // object or a collider on a child gives false.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit) && @object == hit.collider.gameObject)
            {
                print("diandaode anniu" + @object);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 场景转换
        /// </summary>
        /// <param name="SceneName">场景名字</param>
        public static void ToScene(string SceneName)
        {
            // Loads in single mode, replacing the open scenes; the scene must be in the build
            // settings.
            SceneManager.LoadScene(SceneName);
        }
        /// <summary>
        /// 场景转换
        /// </summary>
        /// <param name="SceneIndex">场景索引</param>
        public static void ToScene(int SceneIndex)
        {
            SceneManager.LoadScene(SceneIndex);
        }
        /// <summary>
        /// 本地语言转换
        /// </summary>
        /// <returns>检测成功返回真，失败返回假</returns>
        public static bool IsChinese()
        {
            // The SystemLanguage name is compared with its three Chinese values, so every other
            // language, Unknown included, yields false.
            string language = Application.systemLanguage.ToString();   //获取当前系统语言
            if (language.CompareTo("ChineseSimplified") == 0 || language.CompareTo("ChineseTraditional") == 0 || language.CompareTo("Chinese") == 0)    //判断当前系统语言环境是否为中文
            {
                //判断是否为中文
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取手指id获取手指位置
        /// </summary>
        /// <param name="fingerID">手指ID</param>   
        /// <param name="WorldSpace">世界转屏幕</param>
        /// <param name="camera">摄像机参数</param>
        /// <returns> 返回触摸UI坐标二维向量</returns>
        public static Vector2 TouchPosition(int fingerID,bool WorldSpace=false,Camera camera=null)
        {
            // The camera fallback matters only when WorldSpace is true.
            if (camera==null)
            {
                camera = Camera.main;
            }
            
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // Touches are matched by fingerId rather than list index, and the first match is
                // returned.
                if (touch.fingerId == fingerID)
                {
                    Vector2 _position = touch.position; //触摸的UI坐标
                    if (WorldSpace)
                    {
                        // The Vector2 gives ScreenToWorldPoint a z of 0, and the result is cut
                        // back to x and y.
                        _position = camera.ScreenToWorldPoint(_position);
                    }
                    return _position;
                }
            }
            // An absent finger yields (0,0), the same value as a touch at the screen's bottom-left
            // corner.
            return Vector3.zero;
        }

        /// <summary>
        /// 获取手指id触摸状态
        /// </summary>
        /// <param name="fingerID">手指ID</param>
        /// <returns>返回触摸状态</returns>
        public static int TouchState(int fingerID)
        {
            //触摸状态：0无操作，1开始触摸，2已经移动，3按住未移动，4结束，5取消
            int touchstate = 0;

            // A finger not currently touching leaves the code at 0; e.g. a matched touch in phase
            // Moved returns 2.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == fingerID)
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Began: touchstate = 1; break;
                        case TouchPhase.Moved: touchstate = 2; break;
                        case TouchPhase.Stationary: touchstate = 3; break;
                        case TouchPhase.Ended: touchstate = 4; break;
                        case TouchPhase.Canceled: touchstate = 5; break;
                    }
                }
            }
            return touchstate;
        }



        /// <summary>
        /// 判断本体向量选中点向量是否在精灵范围内
        /// </summary>
        /// <param name="SR">精灵组件</param>
        /// <param name="Point">点位置</param>
        /// <returns>返回布尔值</returns>
        public static bool PointBoxSameColumn(SpriteRenderer SR, Vector3 Point)
        {
            //2D射线的原点
            Vector3 pos = new Vector3(Point.x, SR.transform.position.y, SR.transform.position.z);
            //判断是否点击在BoxCollider上面
            if (SR.bounds.Contains(pos))
            {
                // Reached when Point's x falls inside the sprite's horizontal bounds, since y and
                // z were taken from the sprite itself; e.g. a sprite at x 0 and width 2 with its
                // pivot inside its bounds accepts any Point with x from -1 to 1.
                return true;
            }
            else
            {
                return false;
            }
        }

        #region 递归查找子物体的自组件
        /// <summary>
        /// 递归查找子物体的自组件
        /// </summary>
        /// <returns>返回一个装载组件的列表</returns>
        public static List<T> FindChildAll<T>(Transform parent, ref List<T> list) where T : Object
        {
            // Children are visited in pre-order: each child's first T component is added before
            // its own children are searched, the parent itself is never checked, and the list is
            // appended to, not cleared.
            if (parent.childCount > 0)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    T _co = parent.GetChild(i).GetComponent<T>();
                    print(parent.GetChild(i).name+_co);
                    if (_co != null)
                    {
                        list.Add(_co);
                    }
                    // Descent continues in the overload below, which walks the same way without
                    // printing, so a child lacking T still has its subtree searched.
                    FindChildAll<T>(parent.GetChild(i), ref list, i);
                }
            }
            return list;
        }
        public static void FindChildAll<T>(Transform parent, ref List<T> list, int depth) where T : Object
        {
            if (parent.childCount > 0)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    T _co = parent.GetChild(i).GetComponent<T>();
                    if (_co != null)
                    {
                        list.Add(_co);
                    }
                    FindChildAll<T>(parent.GetChild(i), ref list, i);
                }
            }

        }
        #endregion

        #region 查找子物体
        /// <summary>
        ///查找子物体
        /// </summary>
        /// <returns>返回子物体列表</returns>
        public static List<GameObject> FindChild(Transform parent, List<GameObject> list )
        {
            // Every descendant GameObject is appended in pre-order; e.g. children A (holding A1)
            // and B give [A, A1, B] after the list's earlier items.
            if (parent.childCount > 0)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    list.Add(parent.GetChild(i).gameObject);
                    FindChild(parent.GetChild(i), list, i);
                }
            }
            return list;
        }
        private static void FindChild(Transform parent,List<GameObject> list, int depth)
        {
            if (parent.childCount > 0)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    list.Add(parent.GetChild(i).gameObject);
                    FindChild(parent.GetChild(i),list, i);
                }
            }
        }
        #endregion

        #region Unity富文本颜色

        /// <summary>
        /// 富文本颜色格式化
        /// </summary>
        /// <param name="color">颜色</param>
        /// <param name="message">要改颜色的文本</param>
        /// <returns>返回富文本</returns>
        public static string ColorFormat(Color color, object message)
        {
            // 将颜色转换为HTML RGBA格式的字符串
            string colorHex = $"#{ColorUtility.ToHtmlStringRGBA(color)}";

            // 返回富文本
            return $"<color={colorHex}>{message}</color>";
        }

        #endregion
    }
}
