/*
 * Fills the level-select scroll content in Awake with one row prefab per five levels, and gives
 * each row this screen and its row index.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILevelSelect : MonoBehaviour
{
    public UILevelHorizontal _LevelHorizontal;
    public List<UILevelItem> _AllLevelItems = new List<UILevelItem>();
    public LinkedList<UILevelHorizontal> _ItemLinkedLists = new LinkedList<UILevelHorizontal>();

    void Awake()
    {
        Transform content = transform.Find("Scroll View/Viewport/Content");
        // This rounds up, so 12 levels give rows 0, 1 and 2, and zero levels give none.
        for (int i = 0; i * 5 < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
        {
            UILevelHorizontal page = Instantiate(_LevelHorizontal, content);
            page._MainPlan = this;
            page._CurrentRow = i;
            _ItemLinkedLists.AddLast(page);
        }
    }
}
