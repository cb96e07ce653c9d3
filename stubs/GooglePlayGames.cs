// Stand-in for the Google Play Games plug-in (GooglePlayGames, .BasicApi, .BasicApi.SavedGame): it
// signs in one local player and keeps each player's best score per leaderboard in a file in the
// PLAYER_DATA folder. It is not the Play Games service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>Only here so that the namespace the game imports exists.</summary>
    public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string id => "local-player";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public string formattedValue { get; set; }
        }

        static PlayGamesPlatform s_instance;

        public static bool DebugLogEnabled { get; set; }

        public ILocalUser localUser { get; } = new LocalPlayer();

        static string ScoreFile => Path.Combine(Engine.DataFolder, "leaderboard.tsv");

        // Board, player and best score, one a line.
        static List<string[]> Rows => File.Exists(ScoreFile)
            ? File.ReadAllLines(ScoreFile).Select(l => l.Split('\t')).ToList()
            : new List<string[]>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => s_instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = s_instance;
            return s_instance;
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback) =>
            callback(Rows.Where(r => r[0] == leaderboardID).Select(r => new Score { userID = r[1], formattedValue = r[2] }).ToArray());

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!localUser.authenticated)
            {
                callback(false);
                return;
            }
            var rows = Rows;
            var row = rows.FirstOrDefault(r => r[0] == board && r[1] == localUser.id);
            if (row == null)
                rows.Add(new[] { board, localUser.id, score.ToString() });
            else if (long.Parse(row[2]) < score)
                row[2] = score.ToString();
            Directory.CreateDirectory(Engine.DataFolder);
            File.WriteAllLines(ScoreFile, rows.Select(r => string.Join("\t", r)));
            callback(true);
        }
    }
}
