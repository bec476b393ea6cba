/*
 * Controls a panel offering to buy ad removal, shown on return to the main menu once a countdown
 * of started games reaches zero. Each InGame state without the purchase counts gamesToShow down,
 * and showing the panel resets it to 3. After two declines the panel no longer opens from the
 * menu. Both counters persist in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ControlBuyAdds : MonoBehaviour {

	[SerializeField]private Button notBuy;
	[SerializeField]private Button buy;

	[SerializeField]private GameObject protectScreenBuy;

	private Animator animator;

	int timesNotShowBuyAds;

	bool initialized = false;

	[Header("-- Language Texts --")]
	[Space(10f)]
	public Text message;
	public Text buttonNot;
	public Text buttonBuy;


	int gamesToShow = 3;

	/// <summary>
	/// Called only from the first Show. Until then GameStateChanged is not subscribed and the saved
	/// counters are not loaded.
	/// </summary>
	void Initialize()
	{
		GameManager.Instance.onStateChanged.AddListener(GameStateChanged);

		message.text = LanguageStrings.Instance.MessageBuyAds;
		buttonNot.text = LanguageStrings.Instance.ButtonNotAds;
		buttonBuy.text = LanguageStrings.Instance.ButtonBuyAds;

		animator = GetComponent<Animator>();
		LoadData();
		initialized = true;
	}


	public void LoadData()
	{
		if(PlayerPrefs.HasKey("NotShowBuyAds"))
		{
			timesNotShowBuyAds = PlayerPrefs.GetInt("NotShowBuyAds");
		}
		if(PlayerPrefs.HasKey("GamesToShowBuyAds"))
		{
			gamesToShow = PlayerPrefs.GetInt("GamesToShowBuyAds");
		}
	}

	void SaveData()
	{
		PlayerPrefs.SetInt("NotShowBuyAds",timesNotShowBuyAds);
		PlayerPrefs.SetInt("GamesToShowBuyAds",gamesToShow);
	}

	public void GameStateChanged(GameState gameState)
	{
		switch(gameState)
		{
		case GameState.MainMenu:
			// All three must hold: no purchase, fewer than two declines, and the countdown at zero
			// or below.
			if(!AdsManager.Instance.NoAdsPurchased && timesNotShowBuyAds < 2 && gamesToShow <=0)
			{
				Show();
			}
			break;
		case GameState.InGame:
			if(!AdsManager.Instance.NoAdsPurchased)
			{
				gamesToShow--;
			}
			break;
		}
	}


	public void Show()
	{
		if(!AdsManager.Instance.NoAdsPurchased)
		{
			// Stops a Deactivate queued by an earlier Hide, so it cannot close the reopened panel.
			CancelInvoke("Deactivate");
			gameObject.SetActive(false);
			if(!initialized)
			{
				Initialize();
			}
			protectScreenBuy.SetActive(true);
			gameObject.SetActive(true);
			gamesToShow = 3;
		}
		else 
		{
			// When the purchase is already made, the call opens GameManager's URL instead of the
			// panel.
			GameManager.Instance.FacebookURL();
		}
	}

	public void NotBuy()
	{
		Analytics.CustomEvent("NotBuy");
		timesNotShowBuyAds ++;
		Hide();
		SaveData();
	}

	public void Hide()
	{
		protectScreenBuy.SetActive(false);
		animator.SetTrigger("Out");
		// The object stays active for three seconds after the Out trigger, then Deactivate
		// disables it.
		Invoke("Deactivate",3f);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
