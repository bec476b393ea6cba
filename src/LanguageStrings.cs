/*
 * Keeps the game's menu, result, tutorial, sharing and ads text in one dictionary per message,
 * keyed by language, and returns the entry that matches the device language. Awake fills every
 * dictionary and then the static Instance exposes the component, so callers must not read a string
 * before that Awake has run. Each property reads Application.systemLanguage on every call and uses
 * the SystemLanguage.English entry when the current language has no key. Every dictionary except
 * the ads-error one holds only English and Spanish keys. The ads-error one adds French, Italian,
 * Portuguese, Japanese, German, Korean and three Chinese variants.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The component must sit on an object in a loaded scene so that Unity calls its Awake. Until then
/// every table is empty and Instance is null.
/// </summary>
public class LanguageStrings : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to the component that ran Awake most recently. If a scene holds two of these
	/// components, the later Awake replaces the earlier one here, and each component still keeps
	/// its own tables.
	/// </summary>
	private static LanguageStrings instance							= null;
	
	/// <summary>
	/// Each table maps a platform language to display text. This one gets only an English and a
	/// Spanish entry, so every other language falls back to the English-keyed value.
	/// </summary>
	private Dictionary<SystemLanguage, string> valletroURL 			= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// This is the only table with keys beyond English and Spanish. Awake adds eleven languages
	/// here.
	/// </summary>
	private Dictionary<SystemLanguage, string> adsError 			= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// From this field on, each table holds two entries. The English-keyed one is the fallback that
	/// every getter depends on, and the Spanish-keyed one is the only alternative.
	/// </summary>
	private Dictionary<SystemLanguage, string> play 				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> quit 				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tryAgain 			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> newScore 			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> minionsKilled 		= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> bossesKilled 		= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// The field name time matches Unity's Time class, but the property for it, further down, is
	/// the member that actually hides that class.
	/// </summary>
	private Dictionary<SystemLanguage, string> time 				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> achievements 		= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> leaderboards 		= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> music 				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> sounds 				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> donations 			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> credits 				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> resume 				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> backMainMenu			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> backOptions			= new Dictionary<SystemLanguage, string>();			
	/// <summary>
	/// These two fields hold a question and its short answer, each stored with a leading dash.
	/// </summary>
	private Dictionary<SystemLanguage, string> firstSentence		= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> secondSentence		= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// There are eight role labels, numbered 1 to 8. No array or index lookup exists, so callers
	/// choose a role by property name, and adding a ninth means a new field, a new property and two
	/// Add calls in Awake.
	/// </summary>
	private Dictionary<SystemLanguage, string> role_1				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> role_2				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> role_3				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> role_4				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> role_5				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> role_6				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> role_7				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> role_8				= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// There are seventeen tutorial lines, numbered 1 to 17 in the order Awake adds them. As with
	/// the roles, adding a line needs a field, a property and two Add calls.
	/// </summary>
	private Dictionary<SystemLanguage, string> tutorial_1			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_2			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_3			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_4			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_5			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_6			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_7			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_8			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_9			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_10			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_11			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_12			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_13			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_14			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_15			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_16			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> tutorial_17			= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// These fields hold the share button label and the full text that is shared.
	/// </summary>
	private Dictionary<SystemLanguage, string> share				= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> shareMessage			= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// These fields hold the prompt that offers to remove ads and the labels of its decline and
	/// accept buttons.
	/// </summary>
	private Dictionary<SystemLanguage, string> messageBuyAds		= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> buttonNotAds			= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> buttonBuyAds			= new Dictionary<SystemLanguage, string>();
	/// <summary>
	/// These fields hold the question that warns about losing current progress and the label of the
	/// tutorial button.
	/// </summary>
	private Dictionary<SystemLanguage, string> questionTutorial		= new Dictionary<SystemLanguage, string>();
	private Dictionary<SystemLanguage, string> buttonTutorial		= new Dictionary<SystemLanguage, string>();
	
	/// <summary>
	/// Reading a string through this before any Awake has run throws NullReferenceException in the
	/// caller, because the getter does no null check and creates nothing.
	/// </summary>
	public static LanguageStrings Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// Every property below works the same way. ContainsKey tests the current system language, and
	/// the getter returns that entry or else the English-keyed one. For example, a device that
	/// reports Spanish gets the Spanish-keyed value here, while one that reports French gets the
	/// English-keyed value, because this table has no French key.
	/// </summary>
	public string ValletroURL
	{
		get
		{
			// The language is read again on each call, so the result follows the device setting at
			// the time of the call and nothing is cached. The English lookup would throw
			// KeyNotFoundException only if Awake had not added that key, and Awake adds it to
			// every table.
			return valletroURL.ContainsKey( Application.systemLanguage ) ? valletroURL[ Application.systemLanguage ] : valletroURL[ SystemLanguage.English ];
		}
	}
	
	/// <summary>
	/// This is the one property that gives a native entry for eleven languages. A device reporting
	/// German gets the German text, and one reporting Russian falls back to the English-keyed text.
	/// </summary>
	public string AdsError
	{
		get
		{
			// Chinese, ChineseSimplified and ChineseTraditional are separate enum values, so each
			// one must have its own key here to avoid the fallback.
			return adsError.ContainsKey( Application.systemLanguage ) ? adsError[ Application.systemLanguage ] : adsError[ SystemLanguage.English ];
		}
	}
	
	/// <summary>
	/// This returns the Spanish-keyed label only when the device reports Spanish. Every other
	/// language, including French or German that AdsError covers, gets the English-keyed label.
	/// </summary>
	public string Play
	{
		get
		{
			return play.ContainsKey( Application.systemLanguage ) ? play[ Application.systemLanguage ] : play[ SystemLanguage.English ];
		}
	}
	
	public string Quit
	{
		get
		{
			return quit.ContainsKey( Application.systemLanguage ) ? quit[ Application.systemLanguage ] : quit[ SystemLanguage.English ];
		}
	}
	
	public string TryAgain
	{
		get
		{
			return tryAgain.ContainsKey( Application.systemLanguage ) ? tryAgain[ Application.systemLanguage ] : tryAgain[ SystemLanguage.English ];
		}
	}
	
	public string NewScore
	{
		get
		{
			return newScore.ContainsKey( Application.systemLanguage ) ? newScore[ Application.systemLanguage ] : newScore[ SystemLanguage.English ];
		}
	}
	
	/// <summary>
	/// This label and the one for bosses are separate tables, so each one can be worded differently
	/// per language.
	/// </summary>
	public string MinionsKilled
	{
		get
		{
			return minionsKilled.ContainsKey( Application.systemLanguage ) ? minionsKilled[ Application.systemLanguage ] : minionsKilled[ SystemLanguage.English ];
		}
	}
	
	public string BossesKilled
	{
		get
		{
			return bossesKilled.ContainsKey( Application.systemLanguage ) ? bossesKilled[ Application.systemLanguage ] : bossesKilled[ SystemLanguage.English ];
		}
	}
	
	/// <summary>
	/// Inside this class the simple name Time now means this string property. Any code added here
	/// that needs Unity's clock must write UnityEngine.Time.
	/// </summary>
	public string Time
	{
		get
		{
			return time.ContainsKey( Application.systemLanguage ) ? time[ Application.systemLanguage ] : time[ SystemLanguage.English ];
		}
	}
	
	public string Achievements
	{
		get
		{
			return achievements.ContainsKey( Application.systemLanguage ) ? achievements[ Application.systemLanguage ] : achievements[ SystemLanguage.English ];
		}
	}
	
	public string Leaderboards
	{
		get
		{
			return leaderboards.ContainsKey( Application.systemLanguage ) ? leaderboards[ Application.systemLanguage ] : leaderboards[ SystemLanguage.English ];
		}
	}
	
	public string Music
	{
		get
		{
			return music.ContainsKey( Application.systemLanguage ) ? music[ Application.systemLanguage ] : music[ SystemLanguage.English ];
		}
	}
	
	public string Sounds
	{
		get
		{
			return sounds.ContainsKey( Application.systemLanguage ) ? sounds[ Application.systemLanguage ] : sounds[ SystemLanguage.English ];
		}
	}
	
	public string Donations
	{
		get
		{
			return donations.ContainsKey( Application.systemLanguage ) ? donations[ Application.systemLanguage ] : donations[ SystemLanguage.English ];
		}
	}
	
	public string Credits
	{
		get
		{
			return credits.ContainsKey( Application.systemLanguage ) ? credits[ Application.systemLanguage ] : credits[ SystemLanguage.English ];
		}
	}
	
	/// <summary>
	/// This label and the two back labels after it are separate entries, so the game can word each
	/// action differently.
	/// </summary>
	public string Resume
	{
		get
		{
			return resume.ContainsKey( Application.systemLanguage ) ? resume[ Application.systemLanguage ] : resume[ SystemLanguage.English ];
		}
	}
	
	public string BackMainMenu
	{
		get
		{
			return backMainMenu.ContainsKey( Application.systemLanguage ) ? backMainMenu[ Application.systemLanguage ] : backMainMenu[ SystemLanguage.English ];
		}
	}
	
	/// <summary>
	/// This back label is separate from BackMainMenu. It has its own English and Spanish entries.
	/// </summary>
	public string BackOptions
	{
		get
		{
			return backOptions.ContainsKey( Application.systemLanguage ) ? backOptions[ Application.systemLanguage ] : backOptions[ SystemLanguage.English ];
		}
	}		
	
	/// <summary>
	/// This property returns the question half of the dashed pair. SecondSentence returns the
	/// answer and follows the same lookup.
	/// </summary>
	public string FirstSentence
	{
		get
		{
			return firstSentence.ContainsKey( Application.systemLanguage ) ? firstSentence[ Application.systemLanguage ] : firstSentence[ SystemLanguage.English ];
		}
	}
	
	public string SecondSentence
	{
		get
		{
			return secondSentence.ContainsKey( Application.systemLanguage ) ? secondSentence[ Application.systemLanguage ] : secondSentence[ SystemLanguage.English ];
		}
	}

	/// <summary>
	/// Role properties 1 through 8 each read only their own table. A language that one role has but
	/// another lacks would mix languages across the list; today each role table has the same two
	/// keys.
	/// </summary>
	public string Role_1
	{
		get
		{
			return role_1.ContainsKey( Application.systemLanguage ) ? role_1[ Application.systemLanguage ] : role_1[ SystemLanguage.English ];
		}
	}

	public string Role_2
	{
		get
		{
			return role_2.ContainsKey( Application.systemLanguage ) ? role_2[ Application.systemLanguage ] : role_2[ SystemLanguage.English ];
		}
	}

	public string Role_3
	{
		get
		{
			return role_3.ContainsKey( Application.systemLanguage ) ? role_3[ Application.systemLanguage ] : role_3[ SystemLanguage.English ];
		}
	}

	public string Role_4
	{
		get
		{
			return role_4.ContainsKey( Application.systemLanguage ) ? role_4[ Application.systemLanguage ] : role_4[ SystemLanguage.English ];
		}
	}

	public string Role_5
	{
		get
		{
			return role_5.ContainsKey( Application.systemLanguage ) ? role_5[ Application.systemLanguage ] : role_5[ SystemLanguage.English ];
		}
	}

	public string Role_6
	{
		get
		{
			return role_6.ContainsKey( Application.systemLanguage ) ? role_6[ Application.systemLanguage ] : role_6[ SystemLanguage.English ];
		}
	}

	public string Role_7
	{
		get
		{
			return role_7.ContainsKey( Application.systemLanguage ) ? role_7[ Application.systemLanguage ] : role_7[ SystemLanguage.English ];
		}
	}

	public string Role_8
	{
		get
		{
			return role_8.ContainsKey( Application.systemLanguage ) ? role_8[ Application.systemLanguage ] : role_8[ SystemLanguage.English ];
		}
	}

	/// <summary>
	/// Tutorial properties 1 through 17 match the order in which Awake adds their text. Renumbering
	/// a field without moving its Add calls changes which sentence a caller gets.
	/// </summary>
	public string Tutorial_1
	{
		get
		{
			return tutorial_1.ContainsKey( Application.systemLanguage ) ? tutorial_1[ Application.systemLanguage ] : tutorial_1[ SystemLanguage.English ];
		}
	}

	public string Tutorial_2
	{
		get
		{
			return tutorial_2.ContainsKey( Application.systemLanguage ) ? tutorial_2[ Application.systemLanguage ] : tutorial_2[ SystemLanguage.English ];
		}
	}

	public string Tutorial_3
	{
		get
		{
			return tutorial_3.ContainsKey( Application.systemLanguage ) ? tutorial_3[ Application.systemLanguage ] : tutorial_3[ SystemLanguage.English ];
		}
	}

	public string Tutorial_4
	{
		get
		{
			return tutorial_4.ContainsKey( Application.systemLanguage ) ? tutorial_4[ Application.systemLanguage ] : tutorial_4[ SystemLanguage.English ];
		}
	}

	public string Tutorial_5
	{
		get
		{
			return tutorial_5.ContainsKey( Application.systemLanguage ) ? tutorial_5[ Application.systemLanguage ] : tutorial_5[ SystemLanguage.English ];
		}
	}

	public string Tutorial_6
	{
		get
		{
			return tutorial_6.ContainsKey( Application.systemLanguage ) ? tutorial_6[ Application.systemLanguage ] : tutorial_6[ SystemLanguage.English ];
		}
	}

	public string Tutorial_7
	{
		get
		{
			return tutorial_7.ContainsKey( Application.systemLanguage ) ? tutorial_7[ Application.systemLanguage ] : tutorial_7[ SystemLanguage.English ];
		}
	}

	public string Tutorial_8
	{
		get
		{
			return tutorial_8.ContainsKey( Application.systemLanguage ) ? tutorial_8[ Application.systemLanguage ] : tutorial_8[ SystemLanguage.English ];
		}
	}

	public string Tutorial_9
	{
		get
		{
			return tutorial_9.ContainsKey( Application.systemLanguage ) ? tutorial_9[ Application.systemLanguage ] : tutorial_9[ SystemLanguage.English ];
		}
	}

	public string Tutorial_10
	{
		get
		{
			return tutorial_10.ContainsKey( Application.systemLanguage ) ? tutorial_10[ Application.systemLanguage ] : tutorial_10[ SystemLanguage.English ];
		}
	}

	public string Tutorial_11
	{
		get
		{
			return tutorial_11.ContainsKey( Application.systemLanguage ) ? tutorial_11[ Application.systemLanguage ] : tutorial_11[ SystemLanguage.English ];
		}
	}

	public string Tutorial_12
	{
		get
		{
			return tutorial_12.ContainsKey( Application.systemLanguage ) ? tutorial_12[ Application.systemLanguage ] : tutorial_12[ SystemLanguage.English ];
		}
	}

	public string Tutorial_13
	{
		get
		{
			return tutorial_13.ContainsKey( Application.systemLanguage ) ? tutorial_13[ Application.systemLanguage ] : tutorial_13[ SystemLanguage.English ];
		}
	}

	public string Tutorial_14
	{
		get
		{
			return tutorial_14.ContainsKey( Application.systemLanguage ) ? tutorial_14[ Application.systemLanguage ] : tutorial_14[ SystemLanguage.English ];
		}
	}

	public string Tutorial_15
	{
		get
		{
			return tutorial_15.ContainsKey( Application.systemLanguage ) ? tutorial_15[ Application.systemLanguage ] : tutorial_15[ SystemLanguage.English ];
		}
	}

	public string Tutorial_16
	{
		get
		{
			return tutorial_16.ContainsKey( Application.systemLanguage ) ? tutorial_16[ Application.systemLanguage ] : tutorial_16[ SystemLanguage.English ];
		}
	}

	public string Tutorial_17
	{
		get
		{
			return tutorial_17.ContainsKey( Application.systemLanguage ) ? tutorial_17[ Application.systemLanguage ] : tutorial_17[ SystemLanguage.English ];
		}
	}

	/// <summary>
	/// The share label and the shared message are looked up on their own, so both change together
	/// only if their tables have the same keys.
	/// </summary>
	public string Share
	{
		get
		{
			return share.ContainsKey( Application.systemLanguage ) ? share[ Application.systemLanguage ] : share[ SystemLanguage.English ];
		}
	}

	/// <summary>
	/// The message is returned whole, with no placeholder to fill. Any score has to be added by the
	/// caller.
	/// </summary>
	public string ShareMessage
	{
		get
		{
			return shareMessage.ContainsKey( Application.systemLanguage ) ? shareMessage[ Application.systemLanguage ] : shareMessage[ SystemLanguage.English ];
		}
	}

	/// <summary>
	/// The three ads texts are looked up separately. A dialog built from them can only show one
	/// language throughout if all three tables share the same keys.
	/// </summary>
	public string MessageBuyAds
	{
		get
		{
			return messageBuyAds.ContainsKey( Application.systemLanguage ) ? messageBuyAds[ Application.systemLanguage ] : messageBuyAds[ SystemLanguage.English ];
		}
	}

	public string ButtonNotAds
	{
		get
		{
			return buttonNotAds.ContainsKey( Application.systemLanguage ) ? buttonNotAds[ Application.systemLanguage ] : buttonNotAds[ SystemLanguage.English ];
		}
	}

	public string ButtonBuyAds
	{
		get
		{
			return buttonBuyAds.ContainsKey( Application.systemLanguage ) ? buttonBuyAds[ Application.systemLanguage ] : buttonBuyAds[ SystemLanguage.English ];
		}
	}
	
	/// <summary>
	/// This property returns the progress-loss question. ButtonTutorial returns the matching button
	/// label.
	/// </summary>
	public string QuestionTutorial
	{
		get
		{
			return questionTutorial.ContainsKey( Application.systemLanguage ) ? questionTutorial[ Application.systemLanguage ] : questionTutorial[ SystemLanguage.English ];
		}
	}
	
	public string ButtonTutorial
	{
		get
		{
			return buttonTutorial.ContainsKey( Application.systemLanguage ) ? buttonTutorial[ Application.systemLanguage ] : buttonTutorial[ SystemLanguage.English ];
		}
	}

	/// <summary>
	/// Unity calls Awake once per component instance. For objects loaded with the scene, this
	/// happens before any Start, so scripts that read Instance in Start find the tables filled.
	/// Reading it from another object's Awake depends on the order in which the two Awake calls
	/// run.
	/// </summary>
	void Awake()
	{
		// Instance is assigned before the tables are filled. That is harmless only because the
		// rest of Awake runs to completion before any other script code can read the tables.
		instance = this;
		
		// Dictionary.Add throws ArgumentException when the key is already present, so each
		// language may be added only once per table. The English Add in every table must stay,
		// because each getter falls back to it.
		valletroURL.Add( SystemLanguage.English, "http://en.studio.example/" );
		valletroURL.Add( SystemLanguage.Spanish, "http://studio.example/" );
		// The ads-error text is added for eleven languages. This is the widest coverage in the
		// class.
		adsError.Add( SystemLanguage.English, "没有广告可用或连接错误。 检查您的连接设置。" );
		adsError.Add( SystemLanguage.Spanish, "No hay anuncios disponibles o no dispones de conexión. Comprueba la configuración de tu conexión a internet." );
		adsError.Add( SystemLanguage.French, "Aucune annonce disponible ou erreur de connexion. Vérifiez les paramètres de connexion." );
		adsError.Add( SystemLanguage.Italian, "Nessun annuncio disponibile o errore di connessione. Controllare le impostazioni di connessione." );
		adsError.Add( SystemLanguage.Portuguese, "Nenhum anúncio disponível ou erro de conexão. Verifique as suas definições de ligação." );
		adsError.Add( SystemLanguage.Japanese, "ない、広告が利用可能であるか、または接続エラー。あなたの接続設定を確認してください。" );
		adsError.Add( SystemLanguage.German, "Keine Anzeigen verfügbar oder Verbindungsfehler. Überprüfen Sie Ihre Verbindungseinstellungen." );
		adsError.Add( SystemLanguage.Korean, "아니 광고를 사용할 수 또는 연결 오류입니다. 연결 설정을 확인합니다." );
		adsError.Add( SystemLanguage.Chinese, "没有可用的广告或连接错误。 检查您的连接设置。" );
		// The simplified and traditional variants are added beside the generic Chinese key, so
		// whichever of the three the platform reports finds an entry.
		adsError.Add( SystemLanguage.ChineseSimplified, "没有可用的广告或连接错误。 检查您的连接设置。" );
		adsError.Add( SystemLanguage.ChineseTraditional, "沒有可用的廣告或連接錯誤。 檢查您的連接設置。" );
		// From here to the end, each table gets exactly two entries, English first and then
		// Spanish. A device in any other language sees the English-keyed text.
		play.Add( SystemLanguage.English, "开始"  );
		play.Add( SystemLanguage.Spanish, "Jugar" );
		quit.Add( SystemLanguage.English, "离开" );
		quit.Add( SystemLanguage.Spanish, "Salir" );
		tryAgain.Add( SystemLanguage.English, "再试一次" );
		tryAgain.Add( SystemLanguage.Spanish, "Volver a intentarlo" );
		newScore.Add( SystemLanguage.English, "新得分！" );
		newScore.Add( SystemLanguage.Spanish, "¡Nuevo récord!" );
		minionsKilled.Add( SystemLanguage.English, "村民死亡" );
		minionsKilled.Add( SystemLanguage.Spanish, "Oscuros eliminados" );
		bossesKilled.Add( SystemLanguage.English, "BOSS死亡" );
		bossesKilled.Add( SystemLanguage.Spanish, "Jefes eliminados" );
		time.Add( SystemLanguage.English, "时间" );
		time.Add( SystemLanguage.Spanish, "Tiempo" );
		achievements.Add( SystemLanguage.English, "成就" );
		achievements.Add( SystemLanguage.Spanish, "Logros" );
		leaderboards.Add( SystemLanguage.English, "排行榜" );
		leaderboards.Add( SystemLanguage.Spanish, "Puntuaciones" );
		music.Add( SystemLanguage.English, "音乐" );
		music.Add( SystemLanguage.Spanish, "Música" );
		sounds.Add( SystemLanguage.English, "效果" );
		sounds.Add( SystemLanguage.Spanish, "Efectos" );
		donations.Add( SystemLanguage.English, "支持我们" );
		donations.Add( SystemLanguage.Spanish, "Apóyanos" );
		credits.Add( SystemLanguage.English, "制作组" );
		credits.Add( SystemLanguage.Spanish, "Créditos" );
		resume.Add( SystemLanguage.English, "恢复" );
		resume.Add( SystemLanguage.Spanish, "Reanudar" );
		backMainMenu.Add( SystemLanguage.English, "返回菜单" );
		backMainMenu.Add( SystemLanguage.Spanish, "Volver al menú" );
		backOptions.Add( SystemLanguage.English, "返回" );
		backOptions.Add( SystemLanguage.Spanish, "Atrás" );
		// The question and answer pair is stored with a leading dash on each line.
		firstSentence.Add( SystemLanguage.English, "— 告诉我，孩子，没有黑暗的光将是什么？" );
		firstSentence.Add( SystemLanguage.Spanish, "— Dime, pequeño, ¿qué sería de la Luz sin la Oscuridad?" );
		secondSentence.Add( SystemLanguage.English, "— 什么都不是" );
		secondSentence.Add( SystemLanguage.Spanish, "— Nada" );
		
		// roles
		role_1.Add( SystemLanguage.English, "大法师" );
		// Each role gets a Spanish entry after the English one, keeping every role table at the
		// same two keys.
		role_1.Add( SystemLanguage.Spanish, "Mago maestro" );
		role_2.Add( SystemLanguage.English, "门徒法师" );
		role_2.Add( SystemLanguage.Spanish, "Mago discípulo" );
		role_3.Add( SystemLanguage.English, "流氓" );
		role_3.Add( SystemLanguage.Spanish, "Pícaro" );
		role_4.Add( SystemLanguage.English, "野蛮人" );
		role_4.Add( SystemLanguage.Spanish, "Bárbaro" );
		role_5.Add( SystemLanguage.English, "德鲁伊" );
		role_5.Add( SystemLanguage.Spanish, "Druida" );
		role_6.Add( SystemLanguage.English, "游吟诗人" );
		role_6.Add( SystemLanguage.Spanish, "Trovador" );
		role_7.Add( SystemLanguage.English, "乡绅" );
		role_7.Add( SystemLanguage.Spanish, "Escudera" );
		role_8.Add( SystemLanguage.English, "网管" );
		role_8.Add( SystemLanguage.Spanish, "Posadera" );
		
		// tutorial
		tutorial_1.Add( SystemLanguage.English, "其实没有那么久，对吗？" );
		// The tutorial lines are added in numbered order. Each Spanish line follows its English
		// counterpart in the same table.
		tutorial_1.Add( SystemLanguage.Spanish, "No ha pasado tanto tiempo, ¿verdad?" );
		tutorial_2.Add( SystemLanguage.English, "那感觉...你还记得吗？" );
		tutorial_2.Add( SystemLanguage.Spanish, "Esa sensación... ¿la recuerdas?" );
		tutorial_3.Add( SystemLanguage.English, "你不记得了？嗯，没有关系。" );
		tutorial_3.Add( SystemLanguage.Spanish, "¿No? Bueno, no importa." );
		tutorial_4.Add( SystemLanguage.English, "让我们看看它是如何...触摸屏幕跳跃。" );
		// The Spanish text here tells the player to tap the screen to jump.
		tutorial_4.Add( SystemLanguage.Spanish, "Veamos cómo era... toca la pantalla para saltar." );
		tutorial_5.Add( SystemLanguage.English, "拿起这五颗星。" );
		tutorial_5.Add( SystemLanguage.Spanish, "Recoge esas cinco estrellas." );
		tutorial_6.Add( SystemLanguage.English, "干得好！" );
		tutorial_6.Add( SystemLanguage.Spanish, "¡Muy bien!" );
		tutorial_7.Add( SystemLanguage.English, "记住你有三次冲刺。" );
		// The Spanish texts for steps 7 to 10 describe jumps: up to three, one regained for each
		// star collected and one on landing.
		tutorial_7.Add( SystemLanguage.Spanish, "Recuerda que puedes saltar hasta tres veces." );
		tutorial_8.Add( SystemLanguage.English, "你每收集一颗星就可以恢复一个。" );
		tutorial_8.Add( SystemLanguage.Spanish, "Recuperarás un salto por cada estrella que recojas." );
		tutorial_9.Add( SystemLanguage.English, "每当你的斗篷是红色时，你就可以冲刺。" );
		tutorial_9.Add( SystemLanguage.Spanish, "Siempre que tu capa esté roja podrás saltar." );
		tutorial_10.Add( SystemLanguage.English, "你也会在每次着陆时恢复一次冲刺。" );
		tutorial_10.Add( SystemLanguage.Spanish, "También recuperarás un salto cuando te poses." );
		tutorial_11.Add( SystemLanguage.English, "收集的星星将环绕月球轨道。" );
		tutorial_11.Add( SystemLanguage.Spanish, "Las estrellas recogidas orbitarán alrededor de la Luna." );
		tutorial_12.Add( SystemLanguage.English, "你可以点击你的敌人来扔星星。" );
		// The Spanish text for step 12 says collected stars are thrown by tapping enemies.
		tutorial_12.Add( SystemLanguage.Spanish, "Puedes lanzarlas pulsando sobre tus enemigos." );
		tutorial_13.Add( SystemLanguage.English, "摆脱这些怪物。 快！" );
		tutorial_13.Add( SystemLanguage.Spanish, "Deshazte de los oscuros ¡Rápido!" );
		tutorial_14.Add( SystemLanguage.English, "我认为你已经记住了这些基础知识。 很简单吧？" );
		tutorial_14.Add( SystemLanguage.Spanish, "Veo que recuerdas lo básico. Fácil ¿no?" );
		tutorial_15.Add( SystemLanguage.English, "没有月亮，黑暗将统治一切。" );
		tutorial_15.Add( SystemLanguage.Spanish, "Sin la Luna reinaría la Oscuridad." );
		tutorial_16.Add( SystemLanguage.English, "避免他们来到月球！" );
		tutorial_16.Add( SystemLanguage.Spanish, "¡Evita que se acerquen a ella!" );
		tutorial_17.Add( SystemLanguage.English, "祝你好运，孩子" );
		tutorial_17.Add( SystemLanguage.Spanish, "Buena suerte, pequeño." );
		
		// messages
		share.Add( SystemLanguage.English, "分享" );
		// The share label gets its two entries here. The message that follows is stored as a
		// complete text for each language.
		share.Add( SystemLanguage.Spanish, "Compartir" );
		shareMessage.Add( SystemLanguage.English, "在月之子上看我的分数！https://goo.gl/UpbQm3" );
		// The Spanish message is the only alternative to the English-keyed one. Other languages
		// share the English-keyed text.
		shareMessage.Add( SystemLanguage.Spanish, "¡Mira mi puntuación en MoonKid! https://goo.gl/UpbQm3" );
		
		// ads
		messageBuyAds.Add( SystemLanguage.English, "你喜欢月之子吗？ 帮助我们继续开发新游戏，您也可以删除广告。" );
		// The ads prompt and its two buttons each get English and Spanish entries, so the dialog
		// never mixes the two languages.
		messageBuyAds.Add( SystemLanguage.Spanish, "¿Te gusta MoonKid? Ayúdanos a seguir desarrollando juegos y quita de paso la publicidad." );
		buttonNotAds.Add( SystemLanguage.English, "不是现在" );
		buttonNotAds.Add( SystemLanguage.Spanish, "Ahora no" );
		buttonBuyAds.Add( SystemLanguage.English, "删除广告" );
		buttonBuyAds.Add( SystemLanguage.Spanish, "Quitar publicidad" );
		
		questionTutorial.Add( SystemLanguage.English, "你将会失去这个游戏的进程。 确定么？" );
		// The progress-loss question and the tutorial button label end the filling. After this,
		// every table holds its English key, so no getter can throw on the fallback lookup.
		questionTutorial.Add( SystemLanguage.Spanish, "Perderás el progreso de esta partida. ¿Estás seguro?" );
		buttonTutorial.Add( SystemLanguage.English, "教程" );
		buttonTutorial.Add( SystemLanguage.Spanish, "Tutorial" );
	}
}
