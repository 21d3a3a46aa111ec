/*
 * At start, shows the Chinese object and hides the English one when the system language is
 * Chinese, and the reverse otherwise.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Util
{
    /// <summary>
    /// 语言界面UI选择
    /// </summary>
    public class LocalLanguage : MonoBehaviour
    {
        [SerializeField]
        private GameObject EnglishGb;
        [SerializeField]
        private GameObject ChineseGb;

        void Start()
        {
            ChineseGb.SetActive(CommonUtil.IsChinese());
            EnglishGb.SetActive(!CommonUtil.IsChinese());
        }
    }
}
