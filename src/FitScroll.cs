/*
 * Keeps a horizontal strip of ScrollItem children laid out around its centre. Fit sizes the strip
 * to the sum of its children's widths, and adding or removing a character shifts every other item
 * by half that character's width, tweening each to its new endPos in 0.3 s.
 */
using UnityEngine;
using DG.Tweening;

public class FitScroll : MonoBehaviour
{
    RectTransform rect;
    ScrollAnimation scroll;
    public Collider Collider_bs;
    void Start()
    {
        // Overwrites whatever Collider_bs was set to in the Inspector with the collider on sibling
        // Banshi_4.
        Collider_bs = transform.parent.Find("Banshi_4").GetComponent<Collider>();
        rect = this.GetComponent<RectTransform>();
        scroll = this.GetComponent<ScrollAnimation>();
        Fit();
    }

    public void Fit()
    {
        float totalWidth = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            // Counts whichever children are present when Fit is called, so the width follows the
            // hierarchy, not the endPos values.
            totalWidth += transform.GetChild(i).GetComponent<RectTransform>().sizeDelta.x;
        }
        rect.sizeDelta = new Vector2(totalWidth, rect.sizeDelta.y);
    }

    public void MinusCharacter(Transform character)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform trs = transform.GetChild(i);
            Vector2 size = character.GetComponent<RectTransform>().sizeDelta;
            RectTransform rectTransform = trs.GetComponent<RectTransform>();
            ScrollItem item = trs.GetComponent<ScrollItem>();
            // Items left of the removed character move right, and those right of it move left, by
            // half its width: with width 100, an item at -150 goes to -100 and one at 150 goes to
            // 100.
            if (item.endPos.x < character.GetComponent<ScrollItem>().endPos.x)
            {
                item.endPos = new Vector2(item.endPos.x + size.x / 2, item.endPos.y);
                item.tweener.Kill();
                item.tweener = rectTransform.DOAnchorPos(item.endPos, 0.3f);
            }
            else if (item.endPos.x > character.GetComponent<ScrollItem>().endPos.x)
            {
                item.tweener.Kill();
                item.endPos = new Vector2(item.endPos.x - size.x / 2, item.endPos.y);
                item.tweener = rectTransform.DOAnchorPos(item.endPos, 0.3f);
            }
        }

        Fit();
    }

    public void AddCharacter(Transform character)
    {
        print("tianjia了吗？");
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform trs = transform.GetChild(i);
            Vector2 size = character.GetComponent<RectTransform>().sizeDelta;
            RectTransform rectTransform = trs.GetComponent<RectTransform>();
            ScrollItem item = trs.GetComponent<ScrollItem>();
            // The reverse of removal: items on the left move left and those on the right move
            // right by half the new character's width, opening room for it.
            if (item.endPos.x < character.GetComponent<ScrollItem>().endPos.x)
            {
                item.tweener.Kill();
                item.endPos = new Vector2(item.endPos.x - size.x / 2, item.endPos.y);
                item.tweener = rectTransform.DOAnchorPos(trs.GetComponent<ScrollItem>().endPos, 0.3f);
                Vector2 pos = character.localPosition;
                character.localPosition = pos;
            }
            else if (item.endPos.x > character.GetComponent<ScrollItem>().endPos.x)
            {
                item.tweener.Kill();
                item.endPos = new Vector2(item.endPos.x + size.x / 2, item.endPos.y);
                item.tweener = rectTransform.DOAnchorPos(trs.GetComponent<ScrollItem>().endPos, 0.3f);
                Vector2 pos = character.localPosition;
                character.localPosition = pos;
            }
        }

        Fit();
    }

}
