using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Put in an editor scene, it sends leaderboard, PVP and user calls to the game's test server.
/// </summary>
public class ServerTest : MonoBehaviour
{
    public static ServerTest Instance;

    // The test server's base address.
    public string baseUrl = "http://127.0.0.1:8080/";

    static readonly HttpClient client = new HttpClient();

    void Awake()
    {
        Instance = this;
    }

    internal void getFromServer_(string path, Dictionary<string, string> args, Action<string> callback)
    {
        StartCoroutine(getFromServer(path, args, callback));
    }

    /// <summary>
    /// POSTs args as form fields to baseUrl + path and hands the reply text, "" on failure, to
    /// callback.
    /// </summary>
    internal IEnumerator getFromServer(string path, Dictionary<string, string> args, Action<string> callback)
    {
        Task<HttpResponseMessage> post = client.PostAsync(baseUrl + path, new FormUrlEncodedContent(args ?? new Dictionary<string, string>()));
        while (!post.IsCompleted)
            yield return null;
        string text = "";
        if (post.Status == TaskStatus.RanToCompletion && post.Result.IsSuccessStatusCode)
        {
            Task<string> read = post.Result.Content.ReadAsStringAsync();
            while (!read.IsCompleted)
                yield return null;
            if (read.Status == TaskStatus.RanToCompletion)
                text = read.Result;
        }
        if (callback != null) callback(text);
    }
}
