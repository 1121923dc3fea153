/*
 * Opens and closes UI panels built from Resources prefabs and keeps a stack of open panels with
 * the mode each was opened in. Opening reuses a cached view if there is one, moves it to the top
 * of the stack, hides the panels below if asked, and calls its OnEnter. Closing pops from the top
 * and calls OnExit. Known panel types are also kept in typed fields, which other code reaches
 * through the static instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using CProj;

public class PanelManager : MonoBehaviour
{
    public static PanelManager instance;

    public UIMain uiMain;
    public UIBattle uiBattle;
    public UIH_Battle uIH_Battle;
    public UILoopBattle uILoopBattle;
    public UISettlement uiSettlement;
    public UIShopPanel uIShopPanel;
    public UISetting _UISetting;
    public UIH_BattleResult uIH_BattleResult;
    public UIWebLoading uIWebLoading;

    private Dictionary<string, BaseView> panelDic = new Dictionary<string, BaseView>();
    private List<BaseView> panelStack = new List<BaseView>();
    private List<OpenPanelType> typeStack = new List<OpenPanelType>();

    void Awake()
    {
        instance = this;
    }

    public T OpenPanel<T>(string name, string path, OpenPanelType type, bool isCache, Transform parent, bool isBottom) where T : BaseView
    {
        // Only cached panels are found by name; an uncached panel gets a new instance on every
        // open.
        BaseView view;
        if (!panelDic.TryGetValue(name, out view))
        {
            GameObject go = Instantiate(Resources.Load<GameObject>(path), parent == null ? transform : parent);
            go.name = name;
            view = go.GetComponent<T>();
            SetView(view);
            if (isCache)
            {
                panelDic.Add(name, view);
            }
        }
        // Reopening a panel already in the stack removes it first, so it appears once, on top.
        int index = panelStack.IndexOf(view);
        if (index >= 0)
        {
            panelStack.RemoveAt(index);
            typeStack.RemoveAt(index);
        }
        // Open_Mul deactivates the earlier panels but keeps them in the stack.
        if (type == OpenPanelType.Open_Mul)
        {
            for (int i = 0; i < panelStack.Count; i++)
            {
                panelStack[i].gameObject.SetActive(false);
            }
        }
        // panelStack and typeStack are parallel lists, always pushed and popped together.
        panelStack.Add(view);
        typeStack.Add(type);
        view.gameObject.SetActive(true);
        if (!isBottom)
        {
            // With isBottom, the sibling order is left alone, so the panel may draw behind others.
            view.transform.SetAsLastSibling();
        }
        view.OnEnter();
        return view as T;
    }

    private void SetView(BaseView view)
    {
        // Only the first matching type is assigned, so each view fills one typed field.
        if (view is UIMain) uiMain = view as UIMain;
        else if (view is UIBattle) uiBattle = view as UIBattle;
        else if (view is UIH_Battle) uIH_Battle = view as UIH_Battle;
        else if (view is UILoopBattle) uILoopBattle = view as UILoopBattle;
        else if (view is UISettlement) uiSettlement = view as UISettlement;
        else if (view is UIShopPanel) uIShopPanel = view as UIShopPanel;
        else if (view is UISetting) _UISetting = view as UISetting;
        else if (view is UIH_BattleResult) uIH_BattleResult = view as UIH_BattleResult;
        else if (view is UIWebLoading) uIWebLoading = view as UIWebLoading;
    }

    public void CloseCurrentPanel()
    {
        if (panelStack.Count == 0)
        {
            return;
        }
        // Panels hidden by an Open_Mul open are not shown again here.
        BaseView view = panelStack[panelStack.Count - 1];
        panelStack.RemoveAt(panelStack.Count - 1);
        typeStack.RemoveAt(typeStack.Count - 1);
        view.OnExit();
        view.gameObject.SetActive(false);
    }

    public void CloseSomePanel()
    {
        // Pops until the top panel was opened with Open_Mul, and that panel stays open: [A Mul, B
        // NotDisable, C NotDisable] closes C, then B. With no Open_Mul entry, the stack empties.
        while (panelStack.Count > 0 && typeStack[typeStack.Count - 1] != OpenPanelType.Open_Mul)
        {
            CloseCurrentPanel();
        }
    }
}
