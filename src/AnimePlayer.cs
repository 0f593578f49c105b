/*
 * Plays an anime episode by loading its web page in a hidden Awesomium browser, pulling the direct
 * video link out of one of the page's scripts, and handing it to a Windows Media Player control.
 * Loading the form starts navigation, and each DocumentReady first collects the dub/sub language
 * links, may redirect once to the dubbed page, and then extracts and plays the video, seeking to a
 * saved position. The download menu saves that video with a WebClient, shows progress in the thin
 * bar and the menu text, and appends a record to a downloads log. Closing mid-video writes title,
 * episode, page URL, position and duration to ViewHistory, which the second constructor can later
 * use to resume. The handlers are coupled through the languages list and the dubbed,
 * continueToExtract, ignoreChecks, position and duration fields.
 */
using System;
using System.Windows.Forms;
using System.Net;
using Awesomium.Core;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Drawing;
using AnimeViewer.Properties;
using System.ComponentModel;
using System.Linq;
using System.IO;
using WMPLib;
namespace AnimeViewer
{
    public class AnimePlayer : Form
    {
        /// <summary>
        /// Stays empty until a page yields a link; the download handler reads it, which is safe
        /// only because the download item is enabled only after it is set.
        /// </summary>
        string videoUrl = "";
        string url, animeEpisode, animeTitle;
        /// <summary>
        /// Set when a download starts and cleared in CompletedDownload, so a second click during a
        /// download shows a message instead of starting another.
        /// </summary>
        bool DownloadingFile = false;
        string saveFilter = "mp4|*.mp4";
        /// <summary>
        /// Set by SwitchToDubsIfAny so that later DocumentReady events extract the video instead of
        /// trying the dub redirect again.
        /// </summary>
        bool continueToExtract = false;
        /// <summary>
        /// Read once when the form is created, so changing the setting affects only players opened
        /// afterwards.
        /// </summary>
        bool preferDubs = Settings.Default.PreferDubs;
        DateTime downloadStartTime;
        /// <summary>
        /// Written by DownloadProgress and scaled in place to the shown unit before being put in
        /// the menu text.
        /// </summary>
        float bytesPerSecond;

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private ToolStripMenuItem downloadEpisodeToolStripMenuItem;
        private MenuStrip menuStrip1;
        private newProgressBar progressBar1;
        private ToolStripMenuItem LanguageIndicator;
        private ToolStripMenuItem LanguageSwitcher;
        private Awesomium.Windows.Forms.WebControl webControl1;
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
        private IContainer components = null;

        /// <summary>
        /// Position and duration both start at 0, so the resume check in DocumentReady (position
        /// &gt; 0 and below duration) fails and playback starts at the beginning.
        /// </summary>
        public AnimePlayer( string animeTitle, string animeEpisode, string videoPageUrl,Image img)
        {
            InitializeComponent();
            
            this.url = videoPageUrl;
            this.animeEpisode = animeEpisode;
            this.animeTitle = animeTitle;
            this.Text = animeTitle + "-" + animeEpisode;
            
            this.img = img;
            this.position = 0;
            this.duration = 0;
            LanguageIndicator.Text="";
        }

        /// <summary>
        /// Resumes from a saved point: DocumentReady seeks to position once the video is loaded,
        /// provided 0 &lt; position &lt; duration.
        /// </summary>
        public AnimePlayer( string animeTitle, string animeEpisode, string videoPageUrl, Image img,double position, double duration)
        {
            InitializeComponent();

            this.url = videoPageUrl;
            this.animeEpisode = animeEpisode;
            this.animeTitle = animeTitle;
            this.Text = animeTitle + "-" + animeEpisode;
            
            this.img = img;
            this.position = position;
            this.duration = duration;
            LanguageIndicator.Text="";
        }

        /// <summary>
        /// Null until the first download click; FormClosing checks it before asking about a running
        /// download.
        /// </summary>
        WebClient webClient;
        Image img;

        private void Timer1_Tick(object sender, EventArgs e)
        {
            
        }



        private void Button1_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
        }


        /// <summary>
        /// Once the player is actually playing, page loading in the browser is stopped, since the
        /// page is needed only until the link has been read.
        /// </summary>
        private void AxWindowsMediaPlayer1_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsPlaying) {
                
                    webControl1.Stop();
               

            }
           


          
           
        }

        private void AnimePlayer_SizeChanged(object sender, EventArgs e)
        {
          
        }



        /// <summary>
        /// Navigating here is what eventually fires DocumentReady; downloading stays disabled until
        /// that handler finds a video link.
        /// </summary>
        private void AnimePlayer_Load_1(object sender, EventArgs e)
        {
            webControl1.Source = new Uri(url);
            downloadEpisodeToolStripMenuItem.Enabled = false;
        }
        private void AxWindowsMediaPlayer1_Buffering(object sender, AxWMPLib._WMPOCXEvents_BufferingEvent e)
        {

        }

        /// <summary>
        /// Builds a fresh WebClient for each download, with no proxy both globally and on the
        /// client, and wires its progress and completion events before the file dialog is shown.
        /// </summary>
        private void DownloadEpisodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!DownloadingFile)
            {
                WebRequest.DefaultWebProxy = null;
                webClient = new WebClient();

                webClient.Proxy = null;
                webClient.DownloadProgressChanged += DownloadProgress;
                webClient.DownloadFileCompleted += CompletedDownload;
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();

                saveFileDialog1.Filter = saveFilter;
                saveFileDialog1.DefaultExt = "*.mp4";
                // The suggested file name is the window title, "title-episode".
                saveFileDialog1.FileName = Text;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {

                    string path = saveFileDialog1.FileName;
                    webClient.DownloadFileAsync(new Uri(videoUrl), path);
                    //Log the download

                    string img = Convert.ToBase64String(imgToByteArray(this.img));
                    // The slashes are quoted literals, so the current culture's date separator
                    // cannot change the stored day/month/year format.
                    string date = DateTime.UtcNow.Date.ToString("dd'/'MM'/'yyyy");

                    

                    // The log line is written as soon as the download starts, so it exists even
                    // when the download is later cancelled or fails.
                    logToDownloads(img, animeTitle, animeEpisode, date, path);

                    //Logging complete
                    
                    downloadStartTime = DateTime.Now;
                    DownloadingFile = true;
                }
                else
                {
                    // Cancelling the dialog also shows this message, and no download is started.
                    MessageBox.Show("Invalid Filename");
                }

            }
            else
            {
                MessageBox.Show("Download Already in Progress!!!");
            }
        }
        /// <summary>
        /// Encodes the image in its original RawFormat, so the bytes (later Base64 text in the
        /// downloads log) keep the source format.
        /// </summary>
        public byte[] imgToByteArray(Image img)
        {
            using (MemoryStream mStream = new MemoryStream())
            {
                img.Save(mStream, img.RawFormat);
                return mStream.ToArray();
            }
        }
        void CompletedDownload(object sender, AsyncCompletedEventArgs e)
        {
            progressBar1.Visible = false;
            // The bar reaches 100 only when every byte arrived, and a cancelled or failed download
            // closes without the message.
            if (progressBar1.Value == 100 && e.Error == null && !e.Cancelled)
            {
                MessageBox.Show("Download Finished !!");
            }
            downloadEpisodeToolStripMenuItem.Text = "Download Episode";
            DownloadingFile = false;
        }

        /// <summary>
        /// Runs for each progress event: shows the bar on the first one, copies the 0-100
        /// percentage into it, and rewrites the menu text with received and total size and the
        /// current rate.
        /// </summary>
        void DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            {
                if (!progressBar1.Visible)
                    progressBar1.Visible = true;
                progressBar1.Value = e.ProgressPercentage;

                //Find the download Rate
                if (downloadStartTime == default(DateTime))
                    downloadStartTime = DateTime.Now;
                else
                {
                    var elapsedTime = DateTime.Now - downloadStartTime;
                    if (elapsedTime.TotalSeconds >= 1)
                    {
                        // Example: 3,500,000 bytes after 2.7 s gives about 1,296,296, which is shown
                        // as 1.296296 Mb/s.
                        bytesPerSecond = e.BytesReceived / (float)elapsedTime.TotalSeconds;
                    }
                }

                // Rates under 1000 keep the plain bytes-per-second unit.
                string speedUnit = " b/s";

                //Convert the bytesPerSec to MBps or KBps
                if (bytesPerSecond >= 1000000)
                {
                    bytesPerSecond /= 1000000;
                    speedUnit = " Mb/s";
                }
                else if (bytesPerSecond >= 1000)
                {
                    bytesPerSecond /= 1000;
                    speedUnit = " Kb/s";
                }

                // Example: 3,500,000 of 10,000,000 bytes at the rate above reads "3.50 MB / 10.00
                // MB @ 1.296296 Mb/s".
                downloadEpisodeToolStripMenuItem.Text = convertData(e.BytesReceived) + " / " + convertData(e.TotalBytesToReceive) + " @ " + bytesPerSecond + speedUnit;

            }
        }

        /// <summary>
        /// Scales a byte count to decimal units with two decimals. The thresholds are strict, so
        /// exactly 1000 prints as "1000.00 B", while 1,500,000 becomes "1.50 MB". The decimal
        /// separator follows the current culture.
        /// </summary>
        string convertData(double num)
        {
            string unit;
            if (num > 1000000000)
            {
                num /= 1000000000;
                unit = "GB";
            }
            else if(num>1000000)
            {
                num /= 1000000;
                unit = "MB";
            }
            else if(num>1000)
            {
                num /= 1000; 
                unit = "KB";
            }
            else
            {
                unit = "B"; 
            }
            return $"{num:0.00}"+" "+unit;
        }
        /// <summary>
        /// The path is relative, so the log lands under the process's working directory.
        /// </summary>
        string fileName = @"Resources/downloads.avd";
        /// <summary>
        /// Appends one line per download with five fields separated by ';': Base64 image, title,
        /// episode, date and save path. The Base64 alphabet has no ';', so the image field cannot
        /// add extra separators.
        /// </summary>
        void logToDownloads(string imageBytes,string animeName,string animeEpisode,string downloadDate, string filePath)
        {
            string text = imageBytes + ";" + animeName + ";" + animeEpisode + ";" + downloadDate + ";" + filePath;

            FileStream fileStream;
            if (File.Exists(fileName))
            {
                fileStream = new FileStream(fileName, FileMode.Append, FileAccess.Write);
            }
            else
            {
                fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            }
            StreamWriter streamWriter = new StreamWriter(fileStream);
            streamWriter.WriteLine(text);

            streamWriter.Close();
        }


        /// <summary>
        /// These four handlers give the download item a hover look: press and enter switch to white
        /// on DarkOrchid, and release and leave restore the designer's DarkOrchid on black.
        /// </summary>
        private void DownloadEpisodeToolStripMenuItem_MouseDown(object sender, MouseEventArgs e)
        {
            downloadEpisodeToolStripMenuItem.BackColor = Color.DarkOrchid;
            downloadEpisodeToolStripMenuItem.ForeColor = Color.White;
        }

        private void DownloadEpisodeToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            downloadEpisodeToolStripMenuItem.BackColor = Color.Black;
            downloadEpisodeToolStripMenuItem.ForeColor = Color.DarkOrchid;
        }

        private void DownloadEpisodeToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            downloadEpisodeToolStripMenuItem.BackColor = Color.DarkOrchid;
            downloadEpisodeToolStripMenuItem.ForeColor = Color.White;
        }

        private void DownloadEpisodeToolStripMenuItem_MouseLeave(object sender, EventArgs e)
        {
            downloadEpisodeToolStripMenuItem.BackColor = Color.Black;
            downloadEpisodeToolStripMenuItem.ForeColor = Color.DarkOrchid;
        }

        private void NewProgressBar1_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Answering No cancels the close. Yes cancels the download and disposes the browser. The
        /// watch-history step below runs in both cases.
        /// </summary>
        private void AnimePlayer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (webClient != null) {//Stops the download before we leave.
                if (webClient.IsBusy)
                {
                    DialogResult result = MessageBox.Show("There is a download in progress.\nDo you want to close anyway?", "Download In Progress", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    e.Cancel = result == DialogResult.No;
                    if (result == DialogResult.Yes) {//Stops the download before we leave.
                        webClient.CancelAsync();
                        webControl1.Dispose();
                    }
                }
            }

             
            // When no media has been loaded, currentMedia can be null and reading its duration
            // throws; the empty catch then skips the history write.
            try {
                var currentPosition = axWindowsMediaPlayer1.Ctlcontrols.currentPosition;
                var duration = axWindowsMediaPlayer1.currentMedia.duration;

                // History is kept only when the video is paused or playing and strictly between
                // its start and its end, so finished or unstarted episodes are not recorded.
                if((axWindowsMediaPlayer1.playState==WMPPlayState.wmppsPaused||axWindowsMediaPlayer1.playState==WMPPlayState.wmppsPlaying)&&(currentPosition>0&&currentPosition<duration))
                {

                    //Enter to watch history
                    //remove the previous entry of the same anime
                    //save this as a new entry

                    var prevEntry = "";

                    // Keeps the last entry whose title matches before the '~' separator, so each
                    // anime keeps one resume point.
                    foreach (string entry in Settings.Default.ViewHistory)
                    {
                        if (entry.StartsWith(animeTitle + "~")) {
                            prevEntry = entry; 
                        }
                    }

                    Settings.Default.ViewHistory.Remove(prevEntry);
                    //Create new entry
                    var newEntry = $@"{animeTitle}~{animeEpisode}~{url}~{currentPosition}~{duration}";
                    Settings.Default.ViewHistory.Add(newEntry);
                    Settings.Default.Save();
                    //Done adding the view history
                }
            }
            catch (Exception) {}


        }


        /// <summary>
        /// Reads the HTML of the first element with class sd-nav, which holds the language links.
        /// If several exist and one is labelled exactly "English Dubbed " (with the trailing
        /// space), the browser navigates there and marks the page as dubbed. In both branches
        /// continueToExtract is set, so the redirect is tried only once per form.
        /// </summary>
        private void SwitchToDubsIfAny()
        {
            string uncleanLanguagesHTML = (String)webControl1.ExecuteJavascriptWithResult("document.getElementsByClassName('sd-nav')[0].innerHTML");

            if (uncleanLanguagesHTML != "undefined")//Injection is complete but sucks
            {
                //We have the tag containing the language options, lets extract em
                //Process it using HtmlAgilityPack
                HtmlAgilityPack.HtmlDocument languageDoc = new HtmlAgilityPack.HtmlDocument();
                languageDoc.LoadHtml(uncleanLanguagesHTML);
                
                languages = languageDoc.DocumentNode.SelectNodes(".//a").ToList();
                if (languages.Count > 1)
                {
                    foreach (var language in languages)
                    {
                        if (language.InnerHtml == "English Dubbed ")
                        {
                            var link = language.Attributes["href"].Value;
                            webControl1.Source = new Uri(link);
                            dubbed = true;
                            break;
                        }
                    }
                    continueToExtract = true;
                }
                else
                {
                    continueToExtract = true;
                }
            }
        }
        /// <summary>
        /// Splits the script on ';' and then on newlines, and takes the first trimmed line starting
        /// with "var file". Splitting on ';' removes the statement's semicolon, so the line ends
        /// with the closing quote that cleanUpLink drops.
        /// </summary>
        private string extractVideoURL(string JSscript)
        {
            /*  Extract the URL indeed
             *  Here we split the incoming script by the semicolons then 
             *  by the new lines...each semi colon splits a single line of code
             */
            string[] scriptLines = JSscript.Split(';');
            string video="";
            bool stop = false;
            foreach (var item in scriptLines)
            {
                string[] lines = item.Split('\n');//Trim the unicode rn
                foreach (var line in lines)
                {
                    if (line.Trim().StartsWith("var file"))
                    {
                         
                        video = line.Trim();
                        stop = true;
                        break;
                    }
                }
                if (stop)
                    break;
            }
            /*Done extracting the URL from the script*/


           

            /*
             * Now we clean the URL up since it contains unnecessary stuff
             * We extract the part that begins with a double quote...
             * we then extract till the end thus getting rid of the junk
             */

            video=cleanUpLink(video);




            return video;
        }
        private string cleanUpLink(string uncleanLink)
        {
            int i = 0;
            int length = uncleanLink.Length-1;
            // After this loop, i is one past the first double quote, or equals the string length
            // when there is none.
            for (int j = 0; j < uncleanLink.Length; j++)
            {
                if (uncleanLink[j] == '"')
                {
                    i++;
                    break;
                }
                else
                    i++;
            }


            // Keeps the text between the first double quote and the last character, which is taken
            // to be the closing quote; with no quote, or no line at all, the link is empty. Example:
            // `var file="ab"` has 13 characters. The quote is at index 9, so i = 10 and length =
            // 12, and Substring(10, 2) gives "ab".
            string cleanLink = uncleanLink.Substring(i,Math.Max(length-i,0));

            //Done cleaning
            return cleanLink;
        }
        
        

        /// <summary>
        /// Flips the track, records the current position and duration so the next DocumentReady
        /// resumes there, and navigates to the other language's link from the list last read by
        /// pollLanguages. The labels must match exactly, including the trailing space. Setting
        /// ignoreChecks makes DocumentReady extract directly instead of applying the dub preference
        /// again.
        /// </summary>
        private void LanguageSwitcher_Click(object sender, EventArgs e)
        {
            //Find the dubbed or subbed link and set the source to it

            string lang = "";
            if (dubbed)
            {
                lang = "English Subbed ";
                
            }
            else
            {
                lang = "English Dubbed ";
            }
            // The flag is flipped before the new page loads, so DocumentReady labels the indicator
            // and switcher for the track being requested.
            dubbed = !dubbed;
            position = axWindowsMediaPlayer1.Ctlcontrols.currentPosition;
            duration = axWindowsMediaPlayer1.currentMedia.duration;

            foreach (var language in languages)
            {
                if (language.InnerHtml == lang)
                {
                    var link = language.Attributes["href"].Value;
                    webControl1.Source = new Uri(link);
                    MessageBox.Show(link);
                    break;
                }
            }
            ignoreChecks = true;
        }
        /// <summary>
        /// Refreshes the languages list and notes which of the two English tracks exist. The
        /// availability flags are only ever set to true, so once a track has been seen it counts as
        /// available for the rest of the form's life.
        /// </summary>
        private void pollLanguages()
        {
            string uncleanLanguagesHTML = (String)webControl1.ExecuteJavascriptWithResult("document.getElementsByClassName('sd-nav')[0].innerHTML");

            if (uncleanLanguagesHTML != "undefined")//Injection is complete but sucks
            {
                //We have the tag containing the language options, lets extract em
                //Process it using HtmlAgilityPack
                HtmlAgilityPack.HtmlDocument languageDoc = new HtmlAgilityPack.HtmlDocument();
                languageDoc.LoadHtml(uncleanLanguagesHTML);

                languages = languageDoc.DocumentNode.SelectNodes(".//a").ToList();
                
                    foreach (var language in languages)
                    {
                        if (language.InnerHtml == "English Dubbed ")
                        {
                            dubAvail = true;
                        }
                        if (language.InnerHtml == "English Subbed ")
                        {
                            subAvail = true;
                        }
                    }

            }
            
        }
        List<HtmlNode> languages;
        bool dubAvail = false, subAvail = false;
        /// <summary>
        /// The resume point: seeded by the constructor and refreshed by the language switcher, then
        /// used for a single seek after a link is extracted.
        /// </summary>
        double position, duration;
        /// <summary>
        /// dubbed says which track the current page holds; ignoreChecks, once set by a manual
        /// switch, keeps the dub preference from redirecting again.
        /// </summary>
        bool dubbed = false, ignoreChecks=false;
        /// <summary>
        /// Fires after each page load. pollLanguages runs first so the languages list and
        /// availability flags are current. Then either the one-time dub redirect runs (dubs
        /// preferred, no earlier attempt, no manual switch), or the whole page HTML is parsed to
        /// find and play the video.
        /// </summary>
        private void Awesomium_Windows_Forms_WebControl_DocumentReady(object sender, DocumentReadyEventArgs e)
        {
            if (webControl1.IsDocumentReady) {
                pollLanguages();
                if (preferDubs&&!continueToExtract&&!ignoreChecks)
                {
                    SwitchToDubsIfAny();
                }
                else
                {
                    string uncleanScriptsHTML = (String)webControl1.ExecuteJavascriptWithResult(@"document.getElementsByTagName('html')[0].innerHTML");

                    if (uncleanScriptsHTML != "undefined")//Injection is complete but sucks
                    {
                        LanguageIndicator.Text = dubbed ? "English dubbed" : "English subbed";


                        //We have the tag containing the video link, lets extract em
                        //Process it using HtmlAgilityPack
                        HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                        doc.LoadHtml(uncleanScriptsHTML);

                        if (doc != null)
                        {
                            if (doc.DocumentNode.Descendants("script").Any()) //ensures that it is actually a video page
                            {
                                HtmlNode[] scripts = doc.DocumentNode.SelectNodes(".//script").ToArray(); //Extract all the scripts in order to locate the one containing the video URL

                                // The video link is read from the sixteenth script (index 15), and
                                // only when the page has more than 16 scripts and that one holds a
                                // link. Otherwise nothing plays and downloading stays disabled.
                                string link = scripts.Length > 16 ? extractVideoURL(scripts[15].InnerText) : "";
                                if (link != "")
                                {
                                    videoUrl = link;

                                    // Setting URL loads the media. The seek below runs only if the
                                    // saved position lies inside the saved duration.
                                    axWindowsMediaPlayer1.URL = videoUrl;
                                    downloadEpisodeToolStripMenuItem.Enabled = true;
                                    if (position > 0 && position < duration)
                                    {
                                        axWindowsMediaPlayer1.Ctlcontrols.currentPosition = position;
                                    }

                                    axWindowsMediaPlayer1.Ctlcontrols.play();

                                    // The switcher appears only when both an "English Dubbed " and
                                    // an "English Subbed " link have been seen; its text names the
                                    // track that is not playing.
                                    if (dubAvail && subAvail)
                                    {
                                        LanguageSwitcher.Visible = true;
                                        LanguageSwitcher.Enabled = true;
                                        LanguageSwitcher.Text = dubbed ? "Switch to sub" : "Switch to dub";
                                    }
                                    else
                                    {
                                        LanguageSwitcher.Visible = false;
                                    }
                                }


                            }  
                        }
                    }
                }
            }
        }

        /// <summary>
        /// components owns the timers and the browser control, which were created with it. The
        /// menu, progress bar and player are disposed by the base class through Controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The player is added first, so it sits in front of the undocked browser and hides it
        /// while pages still load behind it. Because docking is laid out in reverse order of
        /// addition, the menu strip docks first at the top, then the two-pixel progress bar, and
        /// the player fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AnimePlayer));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.downloadEpisodeToolStripMenuItem = new ToolStripMenuItem();
            this.menuStrip1 = new MenuStrip();
            this.LanguageIndicator = new ToolStripMenuItem();
            this.LanguageSwitcher = new ToolStripMenuItem();
            this.webControl1 = new Awesomium.Windows.Forms.WebControl(this.components);
            this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
            this.progressBar1 = new newProgressBar();
            this.menuStrip1.SuspendLayout();
            ((ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new EventHandler(this.Timer1_Tick);
            // 
            // downloadEpisodeToolStripMenuItem
            // 
            this.downloadEpisodeToolStripMenuItem.BackColor = Color.Black;
            this.downloadEpisodeToolStripMenuItem.Font = new Font("Adobe Fan Heiti Std B", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.downloadEpisodeToolStripMenuItem.ForeColor = Color.DarkOrchid;
            this.downloadEpisodeToolStripMenuItem.Name = "downloadEpisodeToolStripMenuItem";
            this.downloadEpisodeToolStripMenuItem.Size = new Size(158, 24);
            this.downloadEpisodeToolStripMenuItem.Text = "Download Episode";
            this.downloadEpisodeToolStripMenuItem.Click += new EventHandler(this.DownloadEpisodeToolStripMenuItem_Click);
            this.downloadEpisodeToolStripMenuItem.MouseDown += new MouseEventHandler(this.DownloadEpisodeToolStripMenuItem_MouseDown);
            this.downloadEpisodeToolStripMenuItem.MouseEnter += new EventHandler(this.DownloadEpisodeToolStripMenuItem_MouseEnter);
            this.downloadEpisodeToolStripMenuItem.MouseLeave += new EventHandler(this.DownloadEpisodeToolStripMenuItem_MouseLeave);
            this.downloadEpisodeToolStripMenuItem.MouseUp += new MouseEventHandler(this.DownloadEpisodeToolStripMenuItem_MouseUp);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = Color.Black;
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.downloadEpisodeToolStripMenuItem,
            this.LanguageIndicator,
            this.LanguageSwitcher});
            this.menuStrip1.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(1038, 28);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // LanguageIndicator
            // 
            this.LanguageIndicator.Alignment = ToolStripItemAlignment.Right;
            this.LanguageIndicator.BackColor = Color.Black;
            this.LanguageIndicator.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.LanguageIndicator.Enabled = false;
            this.LanguageIndicator.Font = new Font("Adobe Fan Heiti Std B", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.LanguageIndicator.ForeColor = Color.DarkOrchid;
            this.LanguageIndicator.Name = "LanguageIndicator";
            this.LanguageIndicator.Size = new Size(96, 24);
            this.LanguageIndicator.Text = "Language";
            // 
            // LanguageSwitcher
            // 
            this.LanguageSwitcher.Alignment = ToolStripItemAlignment.Right;
            this.LanguageSwitcher.BackColor = Color.Black;
            this.LanguageSwitcher.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.LanguageSwitcher.Font = new Font("Adobe Fan Heiti Std B", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.LanguageSwitcher.ForeColor = Color.DarkOrchid;
            this.LanguageSwitcher.Name = "LanguageSwitcher";
            this.LanguageSwitcher.Size = new Size(109, 24);
            this.LanguageSwitcher.Text = "Switch to ---";
            this.LanguageSwitcher.ToolTipText = "Switch languages";
            this.LanguageSwitcher.Visible = false;
            this.LanguageSwitcher.Click += new EventHandler(this.LanguageSwitcher_Click);
            // 
            // webControl1
            // 
            this.webControl1.Location = new Point(32, 252);
            this.webControl1.Size = new Size(582, 341);
            this.webControl1.TabIndex = 8;
            this.webControl1.DocumentReady += new DocumentReadyEventHandler(this.Awesomium_Windows_Forms_WebControl_DocumentReady);
            // 
            // axWindowsMediaPlayer1
            // 
            this.axWindowsMediaPlayer1.Dock = DockStyle.Fill;
            this.axWindowsMediaPlayer1.Enabled = true;
            this.axWindowsMediaPlayer1.Location = new Point(0, 30);
            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
            this.axWindowsMediaPlayer1.OcxState = ((AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
            this.axWindowsMediaPlayer1.Size = new Size(1038, 593);
            this.axWindowsMediaPlayer1.TabIndex = 9;
            this.axWindowsMediaPlayer1.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.AxWindowsMediaPlayer1_PlayStateChange);
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = Color.Black;
            this.progressBar1.Dock = DockStyle.Top;
            this.progressBar1.ForeColor = Color.DarkOrchid;
            this.progressBar1.Location = new Point(0, 28);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(1038, 2);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 7;
            this.progressBar1.Visible = false;
            // 
            // AnimePlayer
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(1038, 623);
            this.Controls.Add(this.axWindowsMediaPlayer1);
            this.Controls.Add(this.webControl1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AnimePlayer";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "AnimePlayer";
            this.TransparencyKey = Color.Fuchsia;
            this.FormClosing += new FormClosingEventHandler(this.AnimePlayer_FormClosing);
            this.Load += new EventHandler(this.AnimePlayer_Load_1);
            this.SizeChanged += new EventHandler(this.AnimePlayer_SizeChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
