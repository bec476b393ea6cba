using UnityEngine;

/// <summary>
/// Class that defines the behaviour of interfaces
/// </summary>
public class UIManager : MonoBehaviour {

	
	private static UIManager instance = null;
	
	/// <summary>
	/// Single instance of interface class. Singleton
	/// </summary>
	public static UIManager Instance
	{
		get
		{
			return instance;
		}

	}

	
	#region Inspector
	[Header ("Interfaces")]
	/// <summary>Menu interface game object</summary>
	[SerializeField]private GameObject mainMenuInterface;
	/// <summary>Options interface game object</summary>
	[SerializeField]private GameObject optionsInterface;
	/// <summary>Pause interface game object</summary>
	[SerializeField]private GameObject pauseInterface;
	/// <summary>Credits interface game object</summary>
	[SerializeField]private Credits credits;
	/// <summary>Game HUD interface game object</summary>
	[SerializeField]private GameObject gameHUD;
	/// <summary>Game over interface game object</summary>
	[SerializeField]private GameOverScreen gameOverScreen;
	#endregion

    private void Awake()
    {
		// A second copy destroys its own game object, so only the first instance stays registered
		// for game state changes.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
            // Subscribes in Awake, so GameManager.Instance must already exist when this object
            // wakes up.
            GameManager.Instance.onStateChanged.AddListener(GameStateChanged);
        }
	}

	private void Start()
	{
		Reset();
	}

	/// <summary>
	/// Activates each interface depending on the actual state of the game
	/// </summary>
	/// <param name="gameState">Game state</param>
	public void GameStateChanged(GameState gameState)
	{
		switch (gameState)
		{
			case GameState.MainMenu:
				mainMenuInterface.SetActive(true);
				optionsInterface.SetActive(false);
				gameHUD.SetActive(false);
				pauseInterface.SetActive(false);
				gameOverScreen.Deactivate();
                // Runs after the menu is reactivated above, so the menu component is on an active
                // object when its objects are faded.
                mainMenuInterface.GetComponent<MainMenu>().AlphaObjects();
                break;
			case GameState.StartingGame:
                // Only the menu is hidden here; the HUD is turned on later by the InGame or
                // InTutorial case.
                mainMenuInterface.GetComponent<MainMenu>().HideMenuM();
                break;
			case GameState.Options:
				optionsInterface.SetActive(true);
                mainMenuInterface.GetComponent<MainMenu>().HideMenuM();
                optionsInterface.GetComponent<Options>().MoveCameraToOptions();
				break;
			case GameState.InGame:
			case GameState.InTutorial:
				mainMenuInterface.SetActive(false);
				gameHUD.SetActive(true);
				pauseInterface.SetActive(false);
				// Deactivate is only called when the game over screen is showing, so entering the
				// game from the menu leaves it untouched.
				if (gameOverScreen.gameObject.activeSelf)
					gameOverScreen.Deactivate();
				break;
			case GameState.Stopped:
				gameHUD.SetActive(false);
				pauseInterface.SetActive(false);
				// Stopped and GameOver both open the game over screen; they differ only in the
				// flag passed to Activate.
				gameOverScreen.Activate(true);
				break;
			case GameState.GameOver:
				gameHUD.SetActive(false);
				pauseInterface.SetActive(false);
				gameOverScreen.Activate(false);
				break;
		}
	}


	/// <summary>
	/// Pause scene. Activates pause interface
	/// </summary>
	public void Pause()
	{
		gameHUD.SetActive(false);
		pauseInterface.SetActive(true);
	}

	/// <summary>
	/// Resume scene. deactivates pause interfaces
	/// </summary>
	public void Resume()
	{
		// Also hides the main menu, so resuming from any screen ends with only the HUD visible.
		mainMenuInterface.SetActive(false);
		gameHUD.SetActive(true);
		pauseInterface.SetActive(false);
	}

	/// <summary>
	/// Reset method
	/// </summary>
	public void Reset()
	{
	}

	/// <summary>
	/// Deactivate/Activate credit interface
	/// </summary>
	/// <param name="show">Activates credit interface</param>
	public void ShowCredits(bool show)
	{
		// Hide any other interface when showing credits
		if (show)
        {
            // Options are hidden while credits show and shown again when credits close, so credits
            // are expected to be opened from the options screen.
            optionsInterface.GetComponent<Options>().Hide();
			
			credits.Activate();
		}
		else
        {
            optionsInterface.GetComponent<Options>().Show();
            
			credits.Deactivate();
		}
	}
}
