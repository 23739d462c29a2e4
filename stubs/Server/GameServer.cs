// Stand-in for the game's server (not rebuilt): CallBase.Call hands each call to it and it answers on a later frame,
// as a network reply does. Game actions are accepted (error code 0) and only the reply fields the callers read are
// filled, from the call's own public fields. Purchase validation calls are refused unpaid; only a test's own call may
// set `paid`, or make the next call fail with `RefuseNext`.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Server
{
    public static class GameServer
    {
        public const int Unpaid = 402;

        public static readonly HashSet<string> PurchaseValidations = new HashSet<string> { "CallPurchaseSale" };
        public static readonly Dictionary<string, Action<object>> Replies = new Dictionary<string, Action<object>>();
        public static readonly List<object> Received = new List<object>();
        public static bool paid;

        private static int _refuseNext;
        // The tag the server gives the last nick it registered, so that players may share a name ("Name#1001").
        private static int _lastTag = 1000;
        // The server's clock (seconds): a fixed login time plus the time played, so game data can hold server times.
        public const int LoginTime = 1700000000;

        public static int Time => LoginTime + (int)UnityEngine.Time.time;

        public static void RefuseNext(int errorCode) => _refuseNext = errorCode;

        public static void Send(object call, Action onAccepted, Action<int> onRefused)
        {
            string name = call.GetType().Name;
            int errorCode = _refuseNext;
            _refuseNext = 0;
            if (errorCode == 0 && PurchaseValidations.Contains(name) && !paid)
                errorCode = Unpaid;
            Received.Add(call);
            EngineLoop.NextFrame(() =>
            {
                Debug.Log("#Server# " + name + " answered " + errorCode);
                if (errorCode != 0)
                {
                    onRefused(errorCode);
                    return;
                }

                if (name == "CallUpdateNick")
                {
                    var nick = call.GetType().GetField("nick");
                    nick.SetValue(call, nick.GetValue(call) + "#" + ++_lastTag);
                }
                if (Replies.TryGetValue(name, out Action<object> fill))
                    fill(call);
                onAccepted();
            });
        }

        internal static void Reset()
        {
            paid = false;
            _refuseNext = 0;
            Received.Clear();
        }
    }
}
