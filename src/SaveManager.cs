/*
 * Mirrors three best-score PlayerPrefs values to a Google Play Games saved game. Loading opens the
 * file, reads its bytes in OnSavedGameDataRead, writes the parsed numbers back to PlayerPrefs and
 * raises onLoadRequest. Saving opens the same file and commits the current PlayerPrefs values with
 * a larger played time. Both paths run only with enableCloudSave on and outside the Windows and
 * macOS editors and players. Scores are stored as base-254 digits, with 255 ending each value, in
 * the key order set by LoadDataFields.
 */
using UnityEngine.SceneManagement;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;
using UnityEngine.UI;
using UnityEngine;
using System;

using System.Collections.Generic;

public class SaveManager : MonoBehaviour
{
    private static SaveManager instance = null;
    /// <summary>
    /// PlayerPrefs keys; their order is the order of values in the saved file, so reordering them
    /// mixes up scores read from existing saves.
    /// </summary>
    string[] dataToSave;
    /// <summary>
    /// Stays 0 until the first save, so the first save adds the whole time since launch.
    /// </summary>
    float timeOnLastSave;

    public bool enableCloudSave;
    [SerializeField] private string filename = "moonkid";

    [HideInInspector]
    public OnLoadRequest onLoadRequest;

    [System.Serializable]
    public class OnLoadRequest : UnityEngine.Events.UnityEvent
    { }

    public static SaveManager Instance
    {
        get { return instance; }
    }

    public void LoadDataFields()
    {
        dataToSave = new string[3];
        dataToSave[0] = "MinionBestScore";
        dataToSave[1] = "BossBestScore";
        dataToSave[2] = "TimeBestScore";
    }

    public void Awake()
    {
        // Each Awake makes the newest copy the Instance; the key list must exist before any save
        // or load callback runs.
        instance = this;
        LoadDataFields();
    }

    public void LoadSavedGame()
    {
        if (enableCloudSave && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer &&
            Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer) {
            OpenSavedGame();
        }
    }

    public void OpenSavedGame()
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // ReadCacheOrNetwork may use the cached copy. When copies conflict, the one with the
        // longest played time wins, which is why every save increases it.
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpened);
    }

    /// <summary>
    /// A zero TotalTimePlayed marks a freshly created file with nothing to read. When opening fails
    /// the same file is opened once more.
    /// </summary>
    public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {

        if (status == SavedGameRequestStatus.Success)
        {
            /*  TotalTimePlayed	The Total time played, 00:00:00(00:00:00.0000) if it's new file.   */

            if (game.TotalTimePlayed == TimeSpan.FromMilliseconds(0))
                Debug.Log("OnSavedGameOpened: it's a new file");
            else
                PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
        }
        else
        {
            CreateANewSaveData();
            Debug.Log("new save");
        }
    }

    private void UpdateSaves(SavedGameRequestStatus status, ISavedGameMetadata game)
    {

        if (status == SavedGameRequestStatus.Success)
        {
            // Values are appended in key order, each ended by 255: scores 300, 5 and 70000 give
            // 1,46,255, 5,255, 1,21,150,255.
            List<byte> info = new List<byte>();

            foreach(string p in dataToSave)
            {
                byte[] points = IntegerToByteArrayParser(PlayerPrefs.GetInt(p));

                foreach(byte b in points)
                {
                    info.Add(b);
                }

                info.Add(Convert.ToByte(255));

            }

            // Playtime grows by the seconds since launch or since the last save, which the
            // longest-playtime conflict rule then favours.
            SaveGame(game, info.ToArray(), game.TotalTimePlayed + TimeSpan.FromSeconds(Time.realtimeSinceStartup - timeOnLastSave));
            // Reset when the commit is requested, not when OnSavedGameWritten reports success.
            timeOnLastSave = Time.realtimeSinceStartup;
        }
        else
        {
            Debug.Log("Saving Error");
        }
    }

    private void CreateANewSaveData()
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // The callback forwards only successful opens, so a failure here ends the chain instead of
        // retrying again.
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (status, game) => { if (status == SavedGameRequestStatus.Success) OnSavedGameOpened(status, game); });
    }

    private void ParseGoogleData(byte[] data)
    {
        List<byte> byteArray = new List<byte>();
        List<int> points = new List<int>();

        // Bytes accumulate until a 255 closes a value, and bytes after the last 255 are discarded;
        // the nth value goes to the nth key.
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] != 255)
            {
                byteArray.Add(data[i]);
            }
            else
            {
                points.Add(ByteArrayToIntegerParser(byteArray));
                byteArray.Clear();
                byteArray = new List<byte>();
            }
        }

        int counter = 0;
        foreach (int p in points)
        {
            PlayerPrefs.SetInt(dataToSave[counter++], p);
        }
    }

    public byte[] IntegerToByteArrayParser(int a)
    {
        byte[] arr;

        if (a >= 0)
        {
            // Base-254 digits, most significant first: 300 gives 300 / 254 = 1 and 300 % 254 = 46,
            // so [1, 46]. Lower digits are remainders of 254, so they never equal the 255
            // separator.
            if (a < 254)
            {
                arr = new byte[1];
                arr[0] = System.Convert.ToByte(a);
            }
            else if (a < 64516)
            {
                arr = new byte[2];
                arr[0] = System.Convert.ToByte(a / 254);
                arr[1] = System.Convert.ToByte(a % 254);
            }
            else
            {
                // 64516 is 254 squared: 70000 gives 70000 / 64516 = 1 with remainder 5484, then
                // 5484 / 254 = 21 and 5484 % 254 = 150, so [1, 21, 150].
                arr = new byte[3];
                arr[0] = System.Convert.ToByte(a / 64516);
                int s = a % 64516;
                arr[1] = System.Convert.ToByte(s / 254);
                arr[2] = System.Convert.ToByte(s % 254);
            }

        }
        else
        {
            Debug.Log("Error no se puede parsear un int negativo");
            arr = null;
        }

        return arr;
    }

    public int ByteArrayToIntegerParser(List<byte> arr)
    {
        int r = 0;

        if (arr != null)
        {
            // Reverses IntegerToByteArrayParser by length: [1, 46] gives 254 + 46 = 300. Any
            // length other than two or three uses the first byte alone, and null gives 0.
            if (arr.Count == 2)
                r = arr[0] * 254 + arr[1];
            else if (arr.Count == 3)
                r = arr[0] * 64516 + arr[1] * 254 + arr[2];
            else
                r = arr[0];
        }

        return r;
    }


    public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {

        if (status == SavedGameRequestStatus.Success)
        {
            ParseGoogleData(data);
            // Listeners run only after PlayerPrefs hold the loaded scores.
            onLoadRequest.Invoke();
        }
        else
        {
            Debug.Log("OnSAveGAmeDAtaREadError");
        }
    }
    public void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        // The description records local time; the played time passed in is what conflict
        // resolution compares.
        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {

        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SUCCESS on saving game");
        }
        else
        {
            Debug.Log("ERROR on saving game");
        }
    }

    public void DeletePlayerPrefs()
    {
        PlayerPrefs.DeleteAll();

        // Clears every PlayerPrefs key, not only the score keys, then reloads the active scene so
        // its objects start over from empty preferences.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ShowSelectSaveGamesUI()
    {
        int MaxNumToDisplay = 5;
        bool newButtonShow = true;
        bool searchButtonShow = true;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select saved game", Convert.ToUInt32(MaxNumToDisplay), newButtonShow, searchButtonShow, OnSavedGameSelected);
    }

    public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {

        // Picking a save switches filename for later loads and saves; cancelling, or any other
        // result, opens the current file instead.
        if (status == SelectUIStatus.SavedGameSelected && game.Filename != string.Empty)
        {
            filename = game.Filename;
            OpenSavedGame();
        }
        else
        {
            CreateANewSaveData();
            Debug.Log("Cancelado la selección de la partida");
        }
    }

    public void UpdateSave()
    {
        Debug.Log("UpdateSave");

        // Verifica si se puede actualizar la partida
        if (enableCloudSave && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer
            && Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

            savedGameClient.OpenWithAutomaticConflictResolution(filename,
                    DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
                    UpdateSaves);
        }
    }
}
