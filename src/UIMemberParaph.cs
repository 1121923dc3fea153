/*
 * Builds a subscription offer panel whose buttons start purchases with fixed product numbers and
 * whose texts, font sizes and title sprite follow the current language. Awake wires the buttons
 * and registers the panel on the main UI. InitLanguageText is the refresh entry point: it picks
 * which child panels show, fills the labels, and then runs JudgeParaphDateTime. That method parses
 * the saved subscription timestamp into the six private fields, then compares them with the clock
 * fields held on _uiMain. Depending on which subscription string is stored, it may call
 * DiscoverSuscription.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;
public class UIMemberParaph : BaseView
{
	/// <summary>
	/// Needs at least ten entries, because InitLanguageText writes indexes 0 through 9. Sizes are
	/// set for all of them except 5 and 9.
	/// </summary>
	public UnityEngine.UI.Text[] memberText;
	public Button[] memberButton;
	/// <summary>
	/// Index 0 is the non-English title sprite and index 1 is the English one.
	/// </summary>
	public Sprite[] languageSprite;
	public Image TitleImage;
	public Button closeButton;
	/// <summary>
	/// Index 3 is shown while a subscription string is stored and index 4 while a network check
	/// runs. The other entries form the normal offer view.
	/// </summary>
	public GameObject[] panelGameObj;
	public UIMain _uiMain;
	public MemberPanel _memberPanel;

	private Animator netWordAnim;
	public Transform Button1Transform;

	/// <summary>
	/// Filled by SliptSte from ParagraphDateTime and read only by Judge.
	/// </summary>
	private int _year;
	private int _month;
	private int _day;
	private int _hour;
	private int _minute;
	private int _second;
	public override void OnEnter()
    {
        base.OnEnter();

    }
 
    public override void OnExit()
    {
        base.OnExit();
    }

	void Awake()
	{
		_memberPanel= transform.Find("MemberPanel").GetComponent<MemberPanel>();
		netWordAnim =transform.Find("NetWord/Image").GetComponent<Animator>() ;
		netWordAnim.gameObject.SetActive (false);

		// Each listener is registered through a separate method so that every lambda captures its
		// own index. A lambda written directly in this loop would capture the shared loop
		// variable.
		for (int i = 0; i < memberButton.Length; i++) {
			AddButtonListener(i);
		}
		_uiMain = PanelManager.instance.uiMain;
		// Registers this instance on the main UI so that other code can reach this panel through
		// it.
		PanelManager.instance.uiMain._uiMemberParaph =this;
		closeButton.onClick.AddListener (
			() => {
				mGameData.OnMemberPanel = false;
				GameController._instance.pm.CloseCurrentPanel();
				PanelManager.instance.uiMain.isOpenBanner = false;
			}

		);



      	
	}

	void AddButtonListener(int index)
	{
		memberButton[index].onClick.AddListener(()=>{

			memberButtonClick(index);
		});
	}
	void memberButtonClick(int index)
	{
		// Index 0 maps to product 10, 1 to 11 and 2 to 12. Any other index does nothing.
		switch (index) {
		case 0:
			UnityAdsAndAdmob.GameAnalyticsRememberForExtra ("Subscription","Click_OneWeek");
			UnityAdsAndAdmob.PurchaseSubscription(10);
			break;
		case 1:
			UnityAdsAndAdmob.GameAnalyticsRememberForExtra ("Subscription","Click_OneMonth");
			UnityAdsAndAdmob.PurchaseSubscription(11);
			break;
		case 2:
			UnityAdsAndAdmob.GameAnalyticsRememberForExtra ("Subscription","Click_OneYear");
			UnityAdsAndAdmob.PurchaseSubscription(12);
			break;
		}
	}

	public void InitLanguageText()
	{
		// Sets which child panels are visible before the labels are filled.
		UdaptePanel ();
		if (mGameData.language == "EN") {
			memberText [0].fontSize = 35;
			memberText [1].fontSize = 35;
			memberText [2].fontSize = 35;
			memberText [3].fontSize = 35;
			memberText [4].fontSize = 55;
			memberText [6].fontSize = 55;
			memberText [7].fontSize = 55;
			memberText [8].fontSize = 85;
			TitleImage.sprite = languageSprite [1];
		}
		else
		{
			memberText [0].fontSize = 53;
			memberText [1].fontSize = 53;
			memberText [2].fontSize = 53;
			memberText [3].fontSize = 53;
			memberText [4].fontSize = 64;
			memberText [6].fontSize = 64;
			memberText [7].fontSize = 64;
			memberText [8].fontSize = 118;
			TitleImage.sprite = languageSprite [0];
		}
		memberText[0].text	= mGameData.currentLanguageDic["GainText"];
		memberText[1].text	= mGameData.currentLanguageDic["GainText1"];
		memberText[2].text	= mGameData.currentLanguageDic["GainText2"];
		memberText[3].text	= mGameData.currentLanguageDic["DesText1"];
		memberText[4].text	= mGameData.currentLanguageDic["Button1Text"];
		memberText[5].text	= mGameData.currentLanguageDic["Button1Text1"];
		memberText[6].text	= mGameData.currentLanguageDic["Button2Text"];
		memberText[7].text	= mGameData.currentLanguageDic["Button3Text"];
		memberText[8].text	= mGameData.currentLanguageDic["Member"];
		memberText[9].text	= mGameData.currentLanguageDic["MemberGain"];

		ReceiptInfor info = GameController._instance.purchaser.receiptInfor;
		
		// With a free trial active, the first button is moved and given a fixed per-language
		// label. Its second line is cleared, replacing the dictionary text set just above.
		if (mGameData.freeTrailDays > 0) {
			
			Button1Transform.localPosition = new Vector2(0f,15f);
			if (mGameData.language.Equals ("EN")) {
				memberText [4].text = "1 WEEK ($7.99)";
			} else {
				
				memberText[4].text	= "订阅一周 $7.99";
			}
		
			memberText [5].text = string.Empty;
		}
		JudgeParaphDateTime ();
	}

	/// <summary>
	/// While loading, the animator is shown and only panel 4 is active. Once loading ends, the
	/// animator is hidden and only panel 3 is active.
	/// </summary>
	public void NetWordChecking(bool isLoading)
	{
		if (isLoading) {
			netWordAnim.gameObject.SetActive (true);
			netWordAnim.Play ("NetWorkl");

			for (int i = 0; i < panelGameObj.Length; i++) {
				if (i != 4) {
					panelGameObj [i].SetActive (false);
				}
				else
				{
					panelGameObj [i].SetActive (true);
				}
			}
		} else {
			netWordAnim.gameObject.SetActive (false);
			for (int i = 0; i < panelGameObj.Length; i++) {
				if (i != 3) {
					panelGameObj [i].SetActive (false);
				} else {
					panelGameObj [i].SetActive (true);
				}
			}
		}
	}

	public void UdaptePanel()
	{
		// The empty check runs before the null check. A null value still fails the second test, so
		// null and empty both take the else branch.
		if (mGameData.Paragraph != string.Empty && mGameData.Paragraph != null) {
			for (int i = 0; i < panelGameObj.Length; i++) {
				if (i != 3) {
					panelGameObj [i].SetActive (false);
				} else {
					panelGameObj [i].SetActive (true);
				}
			}
		} else {
			for (int i = 0; i < panelGameObj.Length; i++) {
				if (i != 3 && i!=4) {
					panelGameObj [i].SetActive (true);
				} else {
					panelGameObj [i].SetActive (false);
				}
			}
		}

	}

	public void JudgeParaphDateTime()
	{
		// Only an empty string skips this step. Any other value must hold six comma-separated
		// integers, or the parse in SliptSte throws.
		if (mGameData.ParagraphDateTime != string.Empty) {
			SliptSte ();
			if (mGameData.Paragraph == "scription03") {
				Judge(0);

			} else if (mGameData.Paragraph == "scription02") {
				Judge(1);
			} else if (mGameData.Paragraph == "scription") {
				Judge(2);
			}
		}
	}

	/// <summary>
	/// The six parts are read in the order year, month, day, hour, minute, second. Fewer than six
	/// parts throws IndexOutOfRangeException, and a non-numeric part throws FormatException.
	/// </summary>
	void SliptSte()
	{
		string[] arr=mGameData.ParagraphDateTime.Split (',');
		_year = int.Parse(arr [0]);
		_month = int.Parse(arr [1]);
		_day = int.Parse(arr [2]);
		_hour = int.Parse(arr [3]);
		_minute = int.Parse(arr [4]);
		_second = int.Parse(arr [5]);
	}
	void Judge(int index)
	{
		if (index == 0) {
			// Compares each field on its own, not as one moment: a year gap of exactly 1 passes
			// only if the current month, day, hour, minute and second are all at least the saved ones.
			if ( _uiMain.year - _year >1) {
				UnityAdsAndAdmob.DiscoverSuscription ();
			} else if ( _uiMain.year - _year ==1 && _uiMain.mouth>=_month && _uiMain.day>=_day && _uiMain.hour>=_hour && _uiMain.min>=_minute &&_uiMain.sec>=_second) {
				UnityAdsAndAdmob.DiscoverSuscription ();
			}
		} else if (index == 1) {
			// For index 1, any later year or a later month in the same year triggers the call. The
			// day and time fields are ignored.
			if ( _uiMain.year - _year >0) {
				UnityAdsAndAdmob.DiscoverSuscription ();
			} else if (_uiMain.year - _year ==0 && _uiMain.mouth>_month ) {
				UnityAdsAndAdmob.DiscoverSuscription ();
			}
		} else if (index == 2) {
			if ( _uiMain.year - _year >0) {
				UnityAdsAndAdmob.DiscoverSuscription ();
			} else if (_uiMain.year - _year ==0 && _uiMain.mouth>_month ) {
				UnityAdsAndAdmob.DiscoverSuscription ();
			}else if (_uiMain.year - _year ==0 && _uiMain.mouth==_month && _uiMain.day-_day >7 ) {
				UnityAdsAndAdmob.DiscoverSuscription ();
			}
		}
	}
}
