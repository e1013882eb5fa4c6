// Stand-in for UniWebView (1.x/2.x API), the web view plug-in: it loads a page from the game's
// Resources and, while shown, can be made to report a uniwebview:// link or a key code, as the page
// or the device would.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebViewMessage
{
    public string path;
    public Dictionary<string, string> args = new Dictionary<string, string>();

    public UniWebViewMessage(string rawMessage)
    {
        string rest = rawMessage.Substring(rawMessage.IndexOf("://", StringComparison.Ordinal) + 3);
        int question = rest.IndexOf('?');
        path = question < 0 ? rest : rest.Substring(0, question);
        if (question >= 0)
        {
            foreach (string pair in rest.Substring(question + 1).Split('&'))
            {
                int equal = pair.IndexOf('=');
                if (equal > 0)
                {
                    args[pair.Substring(0, equal)] = Uri.UnescapeDataString(pair.Substring(equal + 1));
                }
            }
        }
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void ReceivedKeyCodeDelegate(UniWebView webView, int keyCode);

    public event ReceivedMessageDelegate OnReceivedMessage;
    public event ReceivedKeyCodeDelegate OnReceivedKeyCode;

    public string url;
    private string m_page;
    private bool m_shown;

    public bool Shown
    {
        get { return m_shown; }
    }

    /// <summary>The page's text, once Load has read it from Resources.</summary>
    public string Page
    {
        get { return m_page; }
    }

    public void Load()
    {
        TextAsset page = Resources.Load<TextAsset>(url);
        m_page = page != null ? page.text : null;
    }

    public void Show()
    {
        m_shown = true;
        Engine.Print("[webview] shown " + url);
    }

    public void Hide()
    {
        if (m_shown)
        {
            Engine.Print("[webview] hidden " + url);
        }
        m_shown = false;
    }

    public void CleanCache()
    {
    }

    /// <summary>The shown page follows a uniwebview:// link.</summary>
    public void ReportMessage(string rawMessage)
    {
        if (m_shown && OnReceivedMessage != null)
        {
            OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
        }
    }

    /// <summary>A device key is pressed while the web view is shown.</summary>
    public void ReportKeyCode(int keyCode)
    {
        if (m_shown && OnReceivedKeyCode != null)
        {
            OnReceivedKeyCode(this, keyCode);
        }
    }
}
