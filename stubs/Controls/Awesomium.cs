// Stand-in for the Awesomium web control, a browser engine that can't run here. It downloads the
// page that Source names and answers the document.getElementsBy...('x')[i].innerHTML look-ups
// that AnimePlayer sends, read with HtmlAgilityPack. It runs no script and draws nothing.
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Awesomium.Core;

namespace Awesomium.Core
{
    public class DocumentReadyEventArgs : EventArgs { }

    public delegate void DocumentReadyEventHandler(object sender, DocumentReadyEventArgs e);
}

namespace Awesomium.Windows.Forms
{
    public class WebControl : Control
    {
        Uri source;
        HtmlAgilityPack.HtmlDocument page;
        // A navigation raises DocumentReady only while it is the latest one and was not stopped.
        int navigation;

        public WebControl(IContainer container)
        {
            container.Add(this);
        }

        public event DocumentReadyEventHandler DocumentReady;

        public bool IsDocumentReady { get; private set; }

        // DocumentReady comes once the HTML has arrived, and once more half a second later, when the
        // page has finished loading.
        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                IsDocumentReady = false;
                int current = ++navigation;
                WebClient webClient = new WebClient();
                webClient.DownloadStringCompleted += (sender, e) =>
                {
                    if (current != navigation || IsDisposed || e.Error != null)
                        return;
                    page = new HtmlAgilityPack.HtmlDocument();
                    page.LoadHtml(e.Result);
                    IsDocumentReady = true;
                    DocumentReady?.Invoke(this, new DocumentReadyEventArgs());
                    Timer loaded = new Timer { Interval = 500, Enabled = true };
                    loaded.Tick += (tick, args) =>
                    {
                        loaded.Dispose();
                        if (current == navigation)
                            DocumentReady?.Invoke(this, new DocumentReadyEventArgs());
                    };
                };
                webClient.DownloadStringAsync(value);
            }
        }

        public string ExecuteJavascriptWithResult(string javascript)
        {
            Match call = Regex.Match(javascript, @"document\.getElementsBy(ClassName|TagName)\('([^']+)'\)\[(\d+)\]\.innerHTML");
            string name = call.Groups[2].Value;
            string xpath = call.Groups[1].Value == "TagName" ? "//" + name : $"//*[contains(concat(' ', normalize-space(@class), ' '), ' {name} ')]";
            HtmlAgilityPack.HtmlNodeCollection nodes = page?.DocumentNode.SelectNodes(xpath);
            int index = int.Parse(call.Groups[3].Value);
            return nodes != null && index < nodes.Count ? nodes[index].InnerHtml : "undefined";
        }

        public void Stop()
        {
            navigation++;
        }
    }
}
