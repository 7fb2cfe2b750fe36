// Stand-in for the music-streaming ad SDK's analytics: it holds and logs what is sent and sends
// nothing on.
using System.Collections.Generic;
using UnityEngine;

namespace WelrozaMusicStreaming
{
    public class VAnalytics
    {
        private static VAnalytics instance;

        public static VAnalytics Instance
        {
            get
            {
                if (instance == null)
                    instance = new VAnalytics();
                return instance;
            }
        }

        public readonly List<string> Sent = new List<string>();

        public void SendInfo(string info)
        {
            Sent.Add(info);
            Debug.Log("VAnalytics: " + info);
        }
    }
}
