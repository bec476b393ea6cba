/*
 * Central game state machine and scene singleton. SetGameState runs the side effects of some
 * states and then broadcasts the new state through onStateChanged, which AdsManager and
 * ControlBuyAdds listen to. A run goes from PlayGame to StartingGame while the tree animation
 * plays, then IntroductionFinished leads to InTutorial or straight to InGame. It ends in GameOver
 * when the moon dies or StopGame is called. GoToMainMenu and RetryGame reset the level objects.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public enum GameState
{
	MainMenu,
	Options,
	StartingGame,
	InTutorial,
	InGame,
	Stopped,
	GameOver
}

public class GameManager : MonoBehaviour {
	static GameManager instance = null;
	public static GameManager Instance {get { return instance; }}
	public GameState state{get; private set;}

	[HideInInspector]public OnStateChanged onStateChanged;

	GenerationConfig[] generators;
	Player player;
	Tree tree;
	Moon moon;

	[HideInInspector]public float timeOnBeginningGame;
	[HideInInspector]public int playedGames;

	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		else{
			instance = this;
		}
		Application.targetFrameRate = 30;
		generators = GameObject.FindObjectsOfType<GenerationConfig>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		moon = GameObject.FindGameObjectWithTag("Moon").GetComponent<Moon>();
		// The tree is optional: without one, PlayGame skips the intro animation and Reset leaves
		// it alone.
		if(GameObject.FindGameObjectWithTag("Tree") != null)
		{
			tree = GameObject.FindGameObjectWithTag("Tree").GetComponent<Tree>();
		}
		moon.onStateChanged.AddListener(MoonStateChanged);
	}

	// Use this for initialization
	void Start () {
		Enemy.LoadData();
		GoToMainMenu();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Escape quits from the menu and pauses during play; other states ignore it.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			switch(state)
			{
			case GameState.MainMenu:
				ExitGame();
				break;
			case GameState.InGame:
				PauseGame();
				break;
			}
		}
	}

	public void SetGameState(GameState _gameState)
	{
		switch(_gameState)
		{
		case GameState.Options:
			Time.timeScale = 1;
			break;
		case GameState.InGame:
			break;
		case GameState.StartingGame:
			break;
			case GameState.GameOver:
			Time.timeScale = 1;
			Enemy.SaveData();
			player.Stop();
			if((!TutorialManager.Instance.TutorialDone || TutorialManager.Instance.forceTutorial))
			{
				TutorialManager.Instance.Reset();
			}
			// Every active object tagged Enemy is stopped, as are all generators, so nothing keeps
			// spawning or moving after game over.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemy in enemies)
			{
				if(enemy.activeSelf)
					enemy.GetComponent<Enemy>().Stop();
			}
			foreach(GenerationConfig g in generators)
			{
				g.Stop();
			}
			break;

		}
		// The state changes only after the per-state work, so listeners see it once that work is
		// done.
		state = _gameState;
		onStateChanged.Invoke(state);
	}

	public void MoonStateChanged(MoonState moonState)
	{
		switch(moonState)
		{
		case MoonState.Dead:
			player.Die();
			SetGameState(GameState.GameOver);
			break;
		}
	}

	 /// <summary>
	 /// With tryAgain true the tree is not reset. This matches RetryGame, which goes straight to
	 /// IntroductionFinished without the tree animation.
	 /// </summary>
	 void Reset(bool tryAgain = false)
	{
		Debug.Log("Reseting level");
		ScoreManager.Instance.Reset(false);
		Cursor.Instance.Reset();
		RainyStar.Reset();
		player.Reset();
		moon.Reset();
		SoundManager.Instance.Reset();
		if(tree!=null && !tryAgain)
		{
			tree.Reset();
		}
		foreach(GenerationConfig g in generators)
		{
			g.Reset();
		}
		if(!TutorialManager.Instance.TutorialDone || TutorialManager.Instance.forceTutorial)
		{
			TutorialManager.Instance.Reset();
		}
		Enemy.bossesKilledThisGame = 0;
		Enemy.minionsKilledThisGame = 0;
	}

	public void PlayGame()
	{
		if(tree!=null)
		{
			tree.StartAnimation();
			SetGameState(GameState.StartingGame);
		}
		else {
			IntroductionFinished();
		}
	}

	public void IntroductionFinished()
	{
		if(!TutorialManager.Instance.TutorialDone || TutorialManager.Instance.forceTutorial)
		{
			TutorialManager.Instance.Activate();
			SetGameState(GameState.InTutorial);
		}
		else {
			TutorialFinished();
		}
		// AdsManager.ShowAD reads this start time to decide whether the run lasted long enough for
		// an ad.
		timeOnBeginningGame = Time.time;
		Analytics.CustomEvent("NewGame");
		playedGames++;
	}

	public void TutorialFinished()
	{
		SetGameState(GameState.InGame);
		player.GetComponent<Player>().Unblock();
		
		foreach(GenerationConfig g in generators)
		{
			g.Play();
		}
	}
	
	public void StopGame()
	{
		Analytics.CustomEvent("TerminatedGame");
		SetGameState(GameState.Stopped);
		// Stopped is broadcast first, then GameOver runs its cleanup.
		SetGameState(GameState.GameOver);
		
	}

	public void Resume(){
		Cursor.Instance.AlreadyProcessedClick();
		Time.timeScale = 1;
		UIManager.Instance.Resume();
		Cursor.Instance.Pause(false);
	}

	public void PauseGame(){
		Cursor.Instance.AlreadyProcessedClick();
		Cursor.Instance.Pause(true);
		Analytics.CustomEvent("PausedGame");
		UIManager.Instance.Pause();
		// Time scale 0 freezes scaled time, including Time.deltaTime and Invoke timers, until
		// Resume sets it back to 1.
		Time.timeScale = 0;
	}

	public void GoToMainMenu(bool resetLevel = true){
		// Restores the time scale in case the menu is reached from pause.
		Time.timeScale = 1;
		Analytics.CustomEvent("GoToMenu");
		SetGameState(GameState.MainMenu);
		if(resetLevel)
		{
			// The state is set to MainMenu before the reset, so MainMenu listeners run before
			// level objects are reset.
			Reset();
		}
	}

	public void ExitGame(){
		Analytics.CustomEvent("ExitGame");
		Application.Quit() ;
	}

	public void GoToOptions(){
		Analytics.CustomEvent("GoToOptions");
		SetGameState(GameState.Options);
	}

	public void RetryGame()
	{
		Time.timeScale = 1;
		Analytics.CustomEvent("RetryGame");
		Reset(true);
		// Skips MainMenu and StartingGame and enters the tutorial or InGame directly.
		IntroductionFinished();
	}

	[System.Serializable]
	public class OnStateChanged : UnityEvent <GameState>{}

	public void ValletroURL()
	{
		// Spanish systems get one site and all other languages another, each with its own
		// analytics event.
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Spanish:
			Analytics.CustomEvent("ValletroURLSpanish");
			Application.OpenURL("http://valletrogames.com/");
			break;

		default:
			Analytics.CustomEvent("ValletroURLDefault");
			Application.OpenURL("http://en.valletrogames.com/");
			break;
		}
	}

	public void DonationsURL()
	{
		Analytics.CustomEvent("DonationButton");
		Application.OpenURL("https://donate.example/");
	}

	public void FacebookURL()
	{
		Analytics.CustomEvent("ValletroURLFacebook");
		Application.OpenURL("https://facebook.com/valletrogames/");
	}

}
