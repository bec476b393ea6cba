// Stand-in for the games service's saved games (GooglePlayGames.BasicApi.SavedGame): kept in
// memory for the run. Opening a new name gives metadata with no time played; a commit stores the
// bytes and the time played; reading returns the stored bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum SelectUIStatus
    {
        SavedGameSelected = 1,
        UserClosedUI = 2,
        AuthenticationError = -3
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    public struct SavedGameMetadataUpdate
    {
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public struct Builder
        {
            TimeSpan? playedTime;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            /// <summary>
            /// The description is dropped here, unlike the real builder, which carries it into the
            /// commit.
            /// </summary>
            public Builder WithUpdatedDescription(string newDescription) { return this; }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedPlayedTime = playedTime };
            }
        }
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }
        public byte[] Data { get; set; } = new byte[0];
    }

    class SavedGameClient : ISavedGameClient
    {
        /// <summary>
        /// Saved games live only in this dictionary for the run, whereas the real client stores
        /// them with the games service.
        /// </summary>
        readonly Dictionary<string, SavedGameMetadata> games = new Dictionary<string, SavedGameMetadata>();
        internal bool signedIn;

        /// <summary>
        /// The data source and conflict strategy are ignored here, since a single in-memory copy
        /// leaves no conflict to resolve.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!signedIn || string.IsNullOrEmpty(filename))
            {
                completedCallback(signedIn ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            SavedGameMetadata game;
            if (!games.TryGetValue(filename, out game))
            {
                game = new SavedGameMetadata { Filename = filename, LastModifiedTimestamp = DateTime.Now };
                games[filename] = game;
            }
            completedCallback(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameMetadata game;
            if (metadata == null || !games.TryGetValue(metadata.Filename, out game))
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, (byte[])game.Data.Clone());
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameMetadata game;
            if (metadata == null || updatedBinaryData == null || !games.TryGetValue(metadata.Filename, out game))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            game.Data = (byte[])updatedBinaryData.Clone();
            game.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? game.TotalTimePlayed;
            game.LastModifiedTimestamp = DateTime.Now;
            Debug.Log("Saved game " + game.Filename + " committed: " + game.Data.Length + " bytes, " + game.TotalTimePlayed + " played");
            callback(SavedGameRequestStatus.Success, game);
        }

        /// <summary>Picks the saved game written last, or reports the window closed when none has been written.</summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            // No selection window is shown here, unlike the real client; the title only reaches
            // the log, and the display count and the create and delete flags are ignored.
            if (!signedIn)
            {
                callback(SelectUIStatus.AuthenticationError, null);
                return;
            }
            SavedGameMetadata newest = games.Values.Where(g => g.TotalTimePlayed > TimeSpan.Zero)
                .OrderByDescending(g => g.LastModifiedTimestamp).FirstOrDefault();
            Debug.Log(uiTitle + ": " + (newest == null ? "nothing to select" : newest.Filename));
            callback(newest == null ? SelectUIStatus.UserClosedUI : SelectUIStatus.SavedGameSelected, newest);
        }
    }
}
