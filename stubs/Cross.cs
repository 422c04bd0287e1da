// Stand-ins for the maker's framework and servers (Cross): the game server keeps what it receives,
// the ad and analytics services show and send nothing. Each prints one line a call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cross
{
    public class SingletonDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
    {
    }

    public static class UnityAdsManager
    {
        public static void Show(Action finished)
        {
            Console.WriteLine("ad: a video ad was asked for; none is shown");
        }
    }
}

namespace Cross.WebService
{
    public static class Service
    {
        public static readonly List<string> Received = new List<string>();

        public static void UpdateInt01(int value, Action success, Action failure, object state)
        {
            Server.Receive(Received, "UpdateInt01 " + value, success);
        }

        public static void UpdateInt02(int value, Action success, Action failure, object state)
        {
            Server.Receive(Received, "UpdateInt02 " + value, success);
        }

        /// <summary>
        /// A history row: its kind, id, and the values that follow, of which the game fills a few.
        /// </summary>
        public static void InsertCommonHistory(int kind, string id, params object[] values)
        {
            Server.Receive(Received, "InsertCommonHistory " + kind + " " + id + " " + string.Join(",", values), null);
        }
    }

    public static class RankingService
    {
        public static readonly List<string> Received = new List<string>();

        public static void InsertRanking(string userName, int score1, int score2, int score3, int score4, int score5, int score6,
            string comment, Action success, Action failure)
        {
            Server.Receive(Received, "InsertRanking " + userName + " " + string.Join(",", score1, score2, score3, score4, score5, score6), success);
        }
    }

    internal static class Server
    {
        internal static void Receive(List<string> table, string call, Action success)
        {
            table.Add(call);
            Console.WriteLine("server: " + call);
            success?.Invoke();
        }
    }
}

namespace Cross.Android.Ad
{
    public class AdControllerCustom : MonoBehaviour
    {
        public static void LoadInterstitial()
        {
            Console.WriteLine("ad: an interstitial was asked for; none is shown");
        }
    }
}

namespace Cross.Android.Analytics
{
    public static class AnalyticsManager
    {
        public static void SendScreenView(string screen)
        {
            Console.WriteLine("analytics: screen " + screen);
        }
    }
}
