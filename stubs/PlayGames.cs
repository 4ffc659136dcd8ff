// Stand-in for the Google Play Games plugin, a sign-in service: sign-in always succeeds, the
// achievements it is told of are kept (and printed), and the saved-game slot is a file under
// persistentDataPath/PlayGamesCloud. Members the project's Play Games class calls, nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Instance { get { return instance; } }

        /// <summary>The achievement ids reported so far.</summary>
        public readonly List<string> Achievements = new List<string>();

        public void Authenticate(Action<bool> callback) { callback(true); }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!Achievements.Contains(achievementId)) Achievements.Add(achievementId);
            Debug.Log("Play Games achievement: " + achievementId);
            callback(true);
        }

        public SavedGameClient SavedGame { get { return new SavedGameClient(); } }
    }

    public class SavedGameClient
    {
        static string PathOf(string name) { return Path.Combine(Application.persistentDataPath, "PlayGamesCloud", name); }

        public void Write(string name, byte[] data, Action<bool> callback)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(name)));
            File.WriteAllBytes(PathOf(name), data);
            callback(true);
        }

        /// <summary>Calls back with false and no data when the slot was never written.</summary>
        public void Read(string name, Action<bool, byte[]> callback)
        {
            if (File.Exists(PathOf(name))) callback(true, File.ReadAllBytes(PathOf(name)));
            else callback(false, null);
        }
    }
}
