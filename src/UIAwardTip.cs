/*
 * Reward popup: a caller fills its item slots with sprites and counts, and its OK button closes
 * the current panel, plays a click sound and clears both ad-pending flags in the shared game data.
 */
using UnityEngine;
using UnityEngine.UI;
using GameBasic;

public class UIAwardTip : BaseView
{

    Button OkButton;
    public Image[] ItemImages;
    public Text[] ItemText;
    public GameObject[] ItemObjs;
    InitAdvertiseSize size;
    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Start()
    {
        // Needs a child named exactly "Button"; if it is missing, Find returns null and the
        // GetComponent call throws.
        OkButton = transform.Find("Button").GetComponent<Button>();
        OkButton.onClick.AddListener(() => 
        {
            size = UnityAdsAndAdmob._ins._advertisementsSize;
            GameController._instance.pm.CloseCurrentPanel();
            SoundManager.Instance.PlaySoundAudio("Click");
            if (mGameData.isPlayAdForSetting)
            {
                mGameData.isPlayAdForSetting = false;
            }
            if(mGameData.isPlayAdForSettlement)
            {
                mGameData.isPlayAdForSettlement = false;
            }
            
        });
    }
    //考虑到不止一个奖励 所以拆成多个列表传参
    public void initAwardTip(int itemNum, Sprite[] ItemSprite, int[] ItemNum)
    {
        // Slots below itemNum are filled and shown and the rest are hidden. With three slots and
        // itemNum 1, only slot 0 shows, and any count above the slot total is ignored.
        for (int i = 0; i < ItemObjs.Length; i++)
        {
            if (i < itemNum)
            {
                ItemImages[i].sprite = ItemSprite[i];
                ItemText[i].text = ItemNum[i].ToString();
                ItemObjs[i].SetActive(true);
            }
            else { ItemObjs[i].SetActive(false); }
        }
    }
}
