/*
 * Active flips a GameObject between active and inactive, and PlayAd asks the AdMagr singleton to
 * show an ad.
 */
using UnityEngine;
using UnityEngine.UI;


public class CommonTools : MonoBehaviour
{
    public void Active(GameObject @object)
    {
        @object.SetActive(!@object.activeSelf);
    }

    public void PlayAd()
    {
        AdMagr.GetInstance().Show();
    }
}
