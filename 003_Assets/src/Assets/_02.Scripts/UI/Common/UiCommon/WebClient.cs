/*
 * Sends POST requests through the BestHTTP library and reports the result to a callback as a
 * status code, a body text and a flat header map. Each Request starts a coroutine. The coroutine
 * builds the request from ServerUrl plus the path, adds the headers it was given and the UTF-8
 * body, and waits for the request to end. It then turns the request's final state into a code.
 */
using Inn.Network.API.Definitions.Network;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;
using BestHTTP;
using System;
using System.Linq;

public class WebClient : MonoBehaviour, IWebClient
{
	Dictionary<string, string> defaultRequestHeader = new Dictionary<string, string>
	{
		{ "Content-Type", "text/json" }
	};
	public string ServerUrl { get; set; }

	public void Request(string path, string content, Dictionary<string, string> requestHeader, WebCallback callback)
	{
		StartCoroutine(RequestCourotine(path, content, requestHeader, callback));
	}

	/// <summary>
	/// Keeps only the first value of each header name, so two Set-Cookie lines become one entry.
	/// </summary>
	public Dictionary<string, string> GetResponseHeader(Dictionary<string, List<string>> originHeader)
	{
		var originList = originHeader.ToArray();
		var dictionary = new Dictionary<string, string>();

		for(int i = 0; i < originList.Length; i++)
		{
			dictionary.Add(originList[i].Key, originList[i].Value[0]);
		}

		return dictionary;
	}
	
	public IEnumerator RequestCourotine(string path, string content, Dictionary<string, string> requestHeader, WebCallback callback)
	{
		using(var httpRequest = new HTTPRequest(new Uri(ServerUrl + path)))
		{
			httpRequest.IsKeepAlive = true;
			httpRequest.MethodType = HTTPMethods.Post;
			httpRequest.DisableCache = true;

			var requestHeaderList = requestHeader.ToArray();
			for(int i = 0; i < requestHeaderList.Length; i++)
			{
				httpRequest.AddHeader(requestHeaderList[i].Key, requestHeaderList[i].Value);
			}

			httpRequest.RawData = System.Text.Encoding.UTF8.GetBytes(content);
			httpRequest.Timeout = System.TimeSpan.FromSeconds(60);

			httpRequest.Send();

			// Suspends the coroutine until BestHTTP has finished with the request, so the State
			// and Response read below are final.
			yield return StartCoroutine(httpRequest);

			var httpResponse = httpRequest.Response;

			var responseHeader = new Dictionary<string, string>();

			if(httpResponse != null)
			{
				responseHeader = GetResponseHeader(httpResponse.Headers);
			}

			// Errors and aborts are reported as 408 with whatever headers came back, and timeouts
			// as 408 with an empty header map. A finished request passes the server's status code
			// and body straight through. Any other state calls no callback at all.
			switch(httpRequest.State)
			{
				case HTTPRequestStates.Error:
				case HTTPRequestStates.Aborted:
					DebugLath.LogWarning("[" + path + " Error] Connection Error");
					callback(408, "unknown error", responseHeader);
					break;
				case HTTPRequestStates.ConnectionTimedOut:
				case HTTPRequestStates.TimedOut:
					if(callback != null)
						callback(408, "timeout", new Dictionary<string, string>());
					break;
				case HTTPRequestStates.Finished:
					if(httpResponse.StatusCode == 200)
					{
						var text = httpResponse.DataAsText;
						callback(200, text, responseHeader);
					}
					else
					{
						DebugLath.LogWarning("[" + path + " Error] " + httpResponse.StatusCode + " " + httpResponse.DataAsText);
						callback(httpResponse.StatusCode, httpResponse.DataAsText, responseHeader);
					}

					break;
			}
		}
	}
}
