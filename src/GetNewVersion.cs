/*
 * Shows a localised update alert whose second button opens the App Store page for platformID;
 * Start only waits one frame and never calls RemindUpdate.
 */
using System.Collections;
using UnityEngine;

public class GetNewVersion : MonoBehaviour
{
    public int platformID;

    IEnumerator Start()
    {
        yield return null;
    }

    /// <summary>
    /// 提示更新
    /// </summary>
    void RemindUpdate()
    {
        string[] values;
        if (Util.CommonUtil.IsChinese())
        {
            values = new string[4] { "新版本发布啦", "新功能，快去体验吧!", "稍后", "去更新" };
        }
        else
        {
            values = new string[4] { "New Version Available", "A new version is available.Please update now.", "Later", "Update" };
        }
        // The callback must be set before the dialog is shown. Button index 1 is the update
        // button, the fourth string; any other index just closes the alert.
        MyAlert.CallBack = index =>
        {
            if (index == 1)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/us/app/id" + platformID);
            }
        };
        MyAlert.GetInstance().ShowAlertDialog(values);
    }
}
