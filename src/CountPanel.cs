/*
 * Shows how many plays remain as digit and icon sprites, with tips in the player's language. It
 * hides itself once the accompanying ad closes or fails, unmuting every audio source found at
 * Awake.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Util;

public class CountPanel : MonoBehaviour
{
	
	[Header("计算次数的图片")]
	public Sprite[] sprites;
	public Image[] Srs_num;
	public Sprite[] sprites_num;
	[Header("显示次数的UI")]
	public Image[] Srs;
	public GameObject[] Tips;
	private bool PlayedAds;
	private AudioSource[] audios;
	private void Awake()
	{
		audios = FindObjectsOfType<AudioSource>();
	}

	private void OnEnable()
	{
		// Shown with an ad, so Update closes the panel once that ad closes or fails.
		PlayedAds = true;
		// Filling is delayed 0.03 s after enabling; a count above 2 matches no branch and leaves
		// the sprites as they were.
		Invoke(nameof(InIt),0.03f);
	}
	private void InIt()
	{
		print(TimeManager.GetInstance().GetCount()+"剩余次数");
		if (TimeManager.GetInstance().GetCount() == 2)
		{
			Srs_num[0].sprite = sprites_num[0];
			Srs_num[1].sprite = sprites_num[0];
			Srs[0].sprite = sprites[0];
			Srs[1].sprite = sprites[1];
		} 
		if (TimeManager.GetInstance().GetCount() == 1)
		{
			Srs_num[0].sprite = sprites_num[1];
			Srs_num[1].sprite = sprites_num[1];
			Srs[0].sprite = sprites[2];
			Srs[1].sprite = sprites[1];
		}	
		if (TimeManager.GetInstance().GetCount() <= 0)
		{
			Srs_num[0].sprite = sprites_num[2];
			Srs_num[1].sprite = sprites_num[2];
			Srs[0].sprite = sprites[2];
			Srs[1].sprite = sprites[3];
		}
		if (CommonUtil.IsChinese())
		{
			Tips[1].SetActive(false);
			Tips[0].SetActive(true);
		}
		else
		{
			Tips[1].SetActive(true);
			Tips[0].SetActive(false);
		}
		// Digit sprites may differ in size, so each image is resized to fit its new sprite.
		Srs_num[0].SetNativeSize();
		Srs_num[1].SetNativeSize();
	}

	private void Update()
	{
		if (PlayedAds)
		{
			if (AdMagr.isClose || AdMagr.isFailed)
			{
				PlayedAds = false;
				// Only sources that existed at Awake are unmuted.
				for (int i = 0; i < audios.Length; i++)
				{
					audios[i].mute = false;
				}
				gameObject.SetActive(false);
			}
		}
	}
}
