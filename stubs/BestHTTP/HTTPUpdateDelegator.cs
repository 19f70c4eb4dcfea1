// Stand-in for BestHTTP (HTTPUpdateDelegator): the hidden script, made on first use on a DontDestroyOnLoad
// GameObject, that hands finished requests over on the frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace BestHTTP
{
    internal class HTTPUpdateDelegator : MonoBehaviour
    {
        private static HTTPUpdateDelegator instance;
        private static readonly List<HTTPRequest> requests = new List<HTTPRequest>();

        internal static void Add(HTTPRequest request)
        {
            requests.Add(request);
            if (instance == null)
            {
                var go = new GameObject("HTTP Update Delegator");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                instance = go.AddComponent<HTTPUpdateDelegator>();
            }
        }

        private void Update()
        {
            foreach (HTTPRequest request in requests.ToArray())
            {
                try
                {
                    if (request.Update())
                        requests.Remove(request);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
