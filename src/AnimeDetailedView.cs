/*
 * Downloads the page at the given address when the form loads and fills the title, cover and one
 * button per episode link from it. The favourites button is enabled only after all of that
 * succeeds, because Button1_Click appends the cover bytes kept by the load. Episode buttons open
 * an AnimePlayer, resuming from a matching ViewHistory entry when there is one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AnimeViewer.Properties;
using HtmlAgilityPack;

namespace AnimeViewer
{
    //shows an anime page's title, cover and episodes
    public class AnimeDetailedView : Form
    {
        Uri link;
        byte[] coverBytes;

        public AnimeDetailedView(Uri link)
        {
            InitializeComponent();
            this.link = link;
        }

        private void AnimeDetailedView_Load(object sender, EventArgs e)
        {
            try
            {
                WebClient webClient = new WebClient();
                HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(webClient.DownloadString(link));
                //the title is the first h1, the cover the first img and the episodes the links in .episodes
                title.Text = Text = WebUtility.HtmlDecode(doc.DocumentNode.SelectSingleNode("//h1").InnerText.Trim());
                // The cover is kept as downloaded, so the player can log it in its RawFormat.
                coverBytes = webClient.DownloadData(new Uri(link, doc.DocumentNode.SelectSingleNode("//img").GetAttributeValue("src", "")));
                // The MemoryStream is left open because an Image made from a stream needs that
                // stream for as long as the image is in use.
                animeCover.Image = Image.FromStream(new MemoryStream(coverBytes));
                // SelectNodes gives null when nothing matches, so a page with no episodes list
                // throws into the catch below and the favourites button stays disabled.
                foreach (HtmlNode a in doc.DocumentNode.SelectNodes("//*[contains(concat(' ', @class, ' '), ' episodes ')]//a"))
                {
                    Button episode = new Button
                    {
                        BackColor = Color.Black,
                        FlatStyle = FlatStyle.Flat,
                        Font = button1.Font,
                        ForeColor = Color.DarkOrchid,
                        Size = new Size(405, 40),
                        Text = WebUtility.HtmlDecode(a.InnerText.Trim())
                    };
                    // An href is resolved against the page address, so /watch/x/1/sub on a page at
                    // /anime/x becomes /watch/x/1/sub on the same host, and an absolute href is
                    // kept as it is.
                    Uri page = new Uri(link, a.GetAttributeValue("href", ""));
                    episode.Click += (s, ev) => OpenEpisode(episode.Text, page);
                    flowLayoutPanel1.Controls.Add(episode);
                }
                button1.Enabled = true;
            }
            catch (Exception ex)
            {
                // Any failure lands here, including a download error or a missing h1 or img, and
                // whatever was filled before it stays on the form.
                MessageBox.Show($"Could not load {link}\n{ex.Message}");
            }
        }

        //opens the player, resuming where the watch history left this episode
        private void OpenEpisode(string animeEpisode, Uri page)
        {
            // Entries look like title~episode~url~position~duration, as AnimePlayer writes them.
            string[] entry = Settings.Default.ViewHistory.Cast<string>().Select(s => s.Split('~'))
                .FirstOrDefault(s => s[0] == title.Text && s[1] == animeEpisode);
            // With no match, the player starts from the episode link. A match such as
            // title~Episode 2~url~600.5~1420 instead reopens its stored url, which may differ from
            // page, at 600.5 of 1420 seconds, and only the first match is used.
            AnimePlayer player = entry == null
                ? new AnimePlayer(title.Text, animeEpisode, page.ToString(), animeCover.Image)
                : new AnimePlayer(title.Text, animeEpisode, entry[2], animeCover.Image, double.Parse(entry[3]), double.Parse(entry[4]));
            player.Show();
        }

        //appends base64 cover~title~link, the line Favourites reads
        private void Button1_Click(object sender, EventArgs e)
        {
            // The path is relative to the working directory, whose Resources folder must already
            // exist. The file is created on the first add, and adding the same anime again appends
            // another line.
            File.AppendAllText("Resources/Favourites.avf", $"{Convert.ToBase64String(coverBytes)}~{title.Text}~{link}{Environment.NewLine}");
            MessageBox.Show($"Successfully added {title.Text} to favourites");
        }

        #region designer
        private Label title;
        private PictureBox animeCover;
        private Button button1;
        private FlowLayoutPanel flowLayoutPanel1;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is laid out from the last-added control back, so adding the Fill panel first and
        /// the title last stacks title, cover and button from the top and gives the panel the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.title = new Label();
            this.animeCover = new PictureBox();
            this.button1 = new Button();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            ((ISupportInitialize)(this.animeCover)).BeginInit();
            this.SuspendLayout();
            // 
            // title
            // 
            this.title.BackColor = Color.Black;
            this.title.Dock = DockStyle.Top;
            this.title.Font = new Font("Adobe Fan Heiti Std B", 20.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            this.title.ForeColor = Color.DarkOrchid;
            this.title.Name = "title";
            this.title.Size = new Size(451, 37);
            this.title.TabIndex = 0;
            this.title.Text = "Anime Title";
            this.title.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // animeCover
            // 
            this.animeCover.Dock = DockStyle.Top;
            this.animeCover.Name = "animeCover";
            this.animeCover.Size = new Size(451, 200);
            this.animeCover.SizeMode = PictureBoxSizeMode.Zoom;
            this.animeCover.TabIndex = 1;
            this.animeCover.TabStop = false;
            // 
            // button1
            // 
            this.button1.BackColor = Color.Black;
            this.button1.Dock = DockStyle.Top;
            this.button1.Enabled = false;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Font = new Font("Adobe Fan Heiti Std B", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = Color.DarkOrchid;
            this.button1.Name = "button1";
            this.button1.Size = new Size(451, 40);
            this.button1.TabIndex = 2;
            this.button1.Text = "Add to Favourites";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.Button1_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = Color.Black;
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // AnimeDetailedView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(28)))), ((int)(((byte)(28)))));
            this.ClientSize = new Size(451, 623);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.animeCover);
            this.Controls.Add(this.title);
            this.Name = "AnimeDetailedView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "AnimeDetailedView";
            this.Load += new EventHandler(this.AnimeDetailedView_Load);
            ((ISupportInitialize)(this.animeCover)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
