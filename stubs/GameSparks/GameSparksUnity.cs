// Stand-in for the GameSparks Unity SDK: GameSparksUnity, the scene component that keeps the connection.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameSparks
{
    /// <summary>
    /// Start connects. Update delivers the answers to requests sent before this frame, keyed by the
    /// Time.frameCount of their sending.
    /// </summary>
    public class GameSparksUnity : MonoBehaviour
    {
        internal static readonly Queue<KeyValuePair<int, Action>> Answers = new Queue<KeyValuePair<int, Action>>();

        private void Start()
        {
            Debug.Log("GameSparks: connected to the server stand-in");
            GameSparksApi.RaiseAvailable(true);
        }

        private void Update()
        {
            while (Answers.Count > 0 && Answers.Peek().Key < Time.frameCount)
            {
                Answers.Dequeue().Value.Invoke();
            }
        }
    }
}
