// Stand-in for the push messaging SDK: a handler added for tokens is handed this device's
// registration token, made once and kept in the data folder.
using System;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class FirebaseMessage
    {
        public string From { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; set; }
    }

    public static class FirebaseMessaging
    {
        private static EventHandler<TokenReceivedEventArgs> s_TokenReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                s_TokenReceived += value;
                value(null, new TokenReceivedEventArgs { Token = Application.Kept("push-token", () => Guid.NewGuid().ToString("N")) });
            }
            remove { s_TokenReceived -= value; }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        internal static void Reset()
        {
            s_TokenReceived = null;
            MessageReceived = null;
        }
    }
}
