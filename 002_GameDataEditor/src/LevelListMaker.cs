/*
 * Fills a paged grid of level entries by cloning the copyLevel template until the requested count
 * is reached, adding one pagebg clone per page when a background is set, then lays the clones out
 * and destroys both templates. With useHor, FreashPosition places clones column by column within
 * each page, pages spaced pageDistance apart along x; Update repeats that layout every frame while
 * freashPosition is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelListMaker : MonoBehaviour
{
    private List<GameObject> list = new List<GameObject>();
    public GameObject copyLevel;
    public GameObject pagebg;
    public Vector2 positionOffset;

    public int tileX = 5;
    public int tileY = 2;
    public float tileXDistance = 10f;
    public float tileYDistance = 10f;
    public float pageDistance = 1280f;
    public int makeNumber = 30;

    public bool useYDir;
    public bool useHor;
    public bool autoMaker;
    public bool freashPosition;
    void Awake()
    {
        if (autoMaker)
        {
            MakeList(this.makeNumber);
        }
    }

    public int GetPageCountPer()
    {
        return tileX * tileY;
    }
    /// <summary>
    /// The division is integer and truncates before CeilToInt: with 5×2 tiles, levels 1 to 10 give
    /// page 0 and level 11 gives page 1.
    /// </summary>
    public int GetLevelPage(int nowlevel)
    {
        return Mathf.CeilToInt((nowlevel - 1) / GetPageCountPer());
    }
    public List<GameObject> MakeList(int number)
    {
        this.list.Clear();
        int nextnum = 0;
        int pageCount = 0;
        for (int i = 0; i < 1000000; i++)
        {
            GameObject level = GameObject.Instantiate(copyLevel);
            level.transform.SetParent(copyLevel.transform.parent);
            level.transform.localScale = this.copyLevel.transform.localScale;
            level.name = this.copyLevel.name + "_" + nextnum;
            this.list.Add(level);
            nextnum++;

            // The count is checked after each clone, so one clone is made even when number is zero
            // or below.
            if (number <= nextnum)
            {
                FreashPosition();
                Destroy(this.copyLevel);
                Destroy(this.pagebg);
                return list;
            }
            if (this.pagebg != null)
            {
                // Runs after the return check, so a page is added at the first clone and after
                // each full page unless that clone was the last: with 10 per page, number 20 makes
                // pages 0 and 1 at i 0 and 9, while number 21 also makes page 2 at i 19.
                if ((i + 1) / (tileX * tileY) == pageCount)
                {
                    GameObject page = GameObject.Instantiate(pagebg);
                    page.transform.parent = pagebg.transform.parent;
                    page.transform.localScale = this.pagebg.transform.localScale;
                    page.name = this.pagebg.name + "_" + pageCount;
                    if (useYDir)
                    {
                        page.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, pageCount * this.pageDistance);
                    }
                    else
                    {
                        page.GetComponent<RectTransform>().anchoredPosition = new Vector2(pageCount * this.pageDistance, 0);
                    }
                    // The first sibling is drawn first, so the page sits behind the level clones.
                    page.GetComponent<RectTransform>().SetSiblingIndex(0);
                    pageCount++;
                }

            }

        }
        return list;
    }
    void FreashPosition()
    {
        int level = 0;
        for (int i = 0; i < list.Count; i++)
        {
            level = i + 1;
            if (useHor)
            {
                int pageidx = i / (tileX * tileY);
                // Rows run 1 to tileY within a column and the column advances every tileY clones:
                // with 5×2 tiles, i 13 lands on page 1, row 2, column 1, giving x = tileXDistance
                // + pageDistance and y = tileYDistance before positionOffset.
                int tileYNum = (level - pageidx * tileX * tileY) % tileY;
                if (tileYNum == 0)
                {
                    tileYNum = tileY;
                }
                int tildXNum = ((i - pageidx * tileX * tileY) / tileY);
                list[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.tileXDistance * tildXNum + pageidx * pageDistance, this.tileYDistance * (tileYNum - 1)) + positionOffset;
            }
        }
    }
    void Update()
    {
        if (list.Count == 0)
        {
            return;
        }
        if (freashPosition)
        {
            FreashPosition();
        }
    }
}
