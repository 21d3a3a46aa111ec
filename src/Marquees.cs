/*
 * Every child SpriteRenderer steps through the sprite list once per interval. Each renderer starts
 * one sprite ahead of the previous one, making a chasing-light effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Marquees : MonoBehaviour
{
    [SerializeField]
    [Header("跑马灯的图片按照先后顺序放入")]
    private List<Sprite> sprites = new List<Sprite>();
    int index;
    [SerializeField]
    [Header("间隔时间")]
    float time = 1;
    List<SpriteRenderer> Srs = new List<SpriteRenderer>();
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var sr = transform.GetChild(i).GetComponent<SpriteRenderer>();
            // Children without a SpriteRenderer are skipped, so Srs may have fewer entries than
            // there are children.
            if (sr != null)
            {
                Srs.Add(sr);
            }
        }
        StartCoroutine(Flashy());
    }

    private IEnumerator Flashy()
    {
        while (true)
        {
            // The first change comes after one full interval; the starting sprites stay as set in
            // the scene until then.
            yield return new WaitForSeconds(time);
            index += 1;
            for (int i = 0; i < Srs.Count; i++)
            {
                // The index wraps at the sprite count, so the renderers cycle through every sprite.
                Srs[i].sprite = sprites[(i + index) % sprites.Count];
            }
        }
    }
}
