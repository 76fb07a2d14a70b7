// Stand-in for the UniWebView plug-in: UniWebView, a web view shown over the game. No page is drawn: the
// page's address is fetched (file:// or http(s):// through WWW) and reported loaded, and the messages a
// page sends (uniwebview:// addresses) come from the start program through StandInSendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A web view: loads a page and, while shown, passes on the page's messages.
/// </summary>
public class UniWebView : MonoBehaviour
{
    /// <summary>
    /// The scheme of the addresses a page uses to send a message instead of navigating.
    /// </summary>
    private const string MessageScheme = "uniwebview";

    private static readonly List<UniWebView> shownViews = new List<UniWebView>();

    [NonSerialized]
    private WWW request;

    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    /// <summary>
    /// Raised when the page asked for has loaded, or could not be loaded.
    /// </summary>
    public event LoadCompleteDelegate OnLoadComplete;

    /// <summary>
    /// Raised when the shown page sends a message.
    /// </summary>
    public event ReceivedMessageDelegate OnReceivedMessage;

    /// <summary>
    /// The address of the page loaded last.
    /// </summary>
    public string url { get; private set; }

    /// <summary>
    /// The stand-in's own (not the plug-in's): a page's message, as the address the page opened (for
    /// example uniwebview://NewsPageLinkTap?TileID=3&amp;Url=https://...), delivered to every shown web
    /// view. Addresses of another scheme are navigation, not messages, and are left out.
    /// </summary>
    public static void StandInSendMessage(string rawUrl)
    {
        UniWebViewMessage message = new UniWebViewMessage(rawUrl);
        List<UniWebView> receivers = shownViews.FindAll(view => view != null);
        if (message.scheme != MessageScheme || receivers.Count == 0)
        {
            Debug.Log("UniWebView: no message taken: " + rawUrl);
            return;
        }

        foreach (UniWebView view in receivers)
        {
            Debug.Log("UniWebView: message " + message.path + " from " + view.url);
            if (view.OnReceivedMessage != null)
            {
                view.OnReceivedMessage(view, message);
            }
        }
    }

    /// <summary>
    /// Starts loading the page; OnLoadComplete follows.
    /// </summary>
    public void Load(string address)
    {
        this.url = address;
        this.StopAllCoroutines();
        this.StartCoroutine(this.Fetch(address));
    }

    /// <summary>
    /// Shows the web view. The edge it slides in from is a UniWebViewTransitionEdge, the plug-in's enum
    /// that ships among the game's own scripts.
    /// </summary>
    public void Show(bool fade, Enum direction, float duration)
    {
        if (!shownViews.Contains(this))
        {
            shownViews.Add(this);
            Debug.Log("UniWebView: shown " + this.url);
        }
    }

    public void Hide(bool fade, Enum direction, float duration)
    {
        if (shownViews.Remove(this))
        {
            Debug.Log("UniWebView: hidden " + this.url);
        }
    }

    private IEnumerator Fetch(string address)
    {
        Debug.Log("UniWebView: loading " + address);
        this.request = new WWW(address);
        yield return this.request;
        string error = this.request.error;
        Debug.Log(error == null ? "UniWebView: loaded " + address : "UniWebView: could not load " + address + ": " + error);
        if (this.OnLoadComplete != null)
        {
            this.OnLoadComplete(this, error == null, error);
        }
    }

    private void OnDestroy()
    {
        shownViews.Remove(this);
        if (this.request != null)
        {
            this.request.Dispose();
        }
    }
}

/// <summary>
/// A message from a page: the address it opened, split into scheme, path and query arguments.
/// </summary>
public struct UniWebViewMessage
{
    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        this.args = new Dictionary<string, string>();
        int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
        this.scheme = schemeEnd < 0 ? string.Empty : rawMessage.Substring(0, schemeEnd);
        string rest = schemeEnd < 0 ? rawMessage : rawMessage.Substring(schemeEnd + 3);
        int queryStart = rest.IndexOf('?');
        this.path = Uri.UnescapeDataString(queryStart < 0 ? rest : rest.Substring(0, queryStart)).TrimEnd('/');
        if (queryStart < 0)
        {
            return;
        }

        foreach (string pair in rest.Substring(queryStart + 1).Split('&'))
        {
            int equals = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
            this.args[key] = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1));
        }
    }

    public string rawMessage { get; private set; }

    public string scheme { get; private set; }

    public string path { get; private set; }

    public Dictionary<string, string> args { get; private set; }
}
