/*
 * Stores a current page index and a page limit, five by default, with no logic.
 */
using UnityEngine;

public class PageSelect : MonoBehaviour
{
    public int nowPage;
    public int maxPage = 5;
}
