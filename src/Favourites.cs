/*
 * Shows the user's saved favourites as a scrollable list of rows, read from a text file where each
 * line holds a base64 cover image, a title and a link separated by '~'. Favourites reads every
 * line on load, keeps the raw lines and titles in two lists with matching indexes, and builds one
 * borderless favEntry form per line inside its panel. Each row reports deletion back through its
 * parent reference, which removes the line from both lists and rewrites the whole file. Typing in
 * the search box throws away all rows and rebuilds only those whose lowercased title contains the
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace AnimeViewer
{
    //stores a favourite to retrieve via convertion
    public class FavouriteDataClass
    {
        public string title;
        public Uri link;
        /// <summary>
        /// Holds the cover as base64 text, which favEntry decodes into an image.
        /// </summary>
        public string imageString;
        public FavouriteDataClass(string title, Uri link, string imageString)
        {
            this.title = title;
            this.link = link;
            this.imageString = imageString;
        }
    }

    //favEntry UI
    public class favEntry : Form
    {
        #region favEntryVars
        Uri link;
        FavouriteDataClass fdc;
        /// <summary>
        /// Stays null until Favourites sets it after construction, which is why the timer checks
        /// it; the remove button assumes it is set.
        /// </summary>
        public Favourites parent;
        #endregion
        /// <summary>
        /// A bad base64 string only raises the message box; the row is still created with its title
        /// and link, and keeps the designer's default cover image.
        /// </summary>
        public favEntry(FavouriteDataClass fdc)
        {
            InitializeComponent();

            this.fdc = fdc;
            try
            {
                title.Text = fdc.title;
                link = fdc.link;
                animeCover.Image = byteArrayToImage(Convert.FromBase64String(fdc.imageString));
            }
            catch (Exception)
            {
                MessageBox.Show("the file storing Favourites appear to be curropted");
            }
        }

        //form buttons and picturebox
        private void Button1_Click(object sender, EventArgs e)
        {
            // Asks the owning Favourites to delete the file line first, then closes this row.
            parent.RemoveFromFavourites(title.Text, this);
            Close();
        }

        //set size to match parent form
        private void Timer1_Tick(object sender, EventArgs e)
        {
            //adjusts favourites page slightly
            if (parent != null)
                this.Size = new Size(parent.flowLayoutPanel1.Width - 25, this.Size.Height);
        }

        //converts a byte array back to an image
        public Image byteArrayToImage(byte[] byteArrayIn)
        {
            // Wraps the decoded bytes in a memory stream and lets GDI+ build the image from it.
            using (MemoryStream ms = new MemoryStream(byteArrayIn))
            {
                Image returnImage = Image.FromStream(ms);
                ms.Close();
                return returnImage;
            }
        }

        #region graphics
        #region mouseEnter
        /// <summary>
        /// The form, title and cover all use the same highlight colours, so the row stays
        /// highlighted as the pointer moves between its child controls.
        /// </summary>
        private void FavEntry_MouseEnter(object sender, EventArgs e)
        {
            this.BackColor = Color.DarkOrchid;
            title.ForeColor = Color.White;
            button1.BackColor = Color.DarkOrchid;
        }

        private void FavEntry_Load(object sender, EventArgs e)
        {

        }

        private void Title_MouseEnter(object sender, EventArgs e)
        {
            this.BackColor = Color.DarkOrchid;
            title.ForeColor = Color.White;
            button1.BackColor = Color.DarkOrchid;
        }
        private void AnimeCover_MouseEnter(object sender, EventArgs e)
        {
            this.BackColor = Color.DarkOrchid;
            title.ForeColor = Color.White;
            button1.BackColor = Color.DarkOrchid;
        }
        #endregion
        #region mouseLeave
        private void FavEntry_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = Color.Black;
            title.ForeColor = Color.DarkOrchid;
            button1.BackColor = Color.Black;
        }

        private void Title_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = Color.Black;
            title.ForeColor = Color.DarkOrchid;
            button1.BackColor = Color.Black;
        }
        private void AnimeCover_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = Color.Black;
            title.ForeColor = Color.DarkOrchid;
            button1.BackColor = Color.Black;
        }
        #endregion
        #region button1mouse
        /// <summary>
        /// Only the row and title colours change here; the button's own hover colour comes from
        /// FlatAppearance.MouseOverBackColor.
        /// </summary>
        private void Button1_MouseEnter(object sender, EventArgs e)
        {
            this.BackColor = Color.DarkOrchid;
            title.ForeColor = Color.White;
        }

        private void Button1_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = Color.Black;
            title.ForeColor = Color.DarkOrchid;
        }
        #endregion
        #endregion

        /// <summary>
        /// Wired to clicks on the form, the title and the cover, and opens a new detail window for
        /// the stored link on every click.
        /// </summary>
        private void AnimeCover_Click(object sender, EventArgs e)
        {
            AnimeDetailedView adv = new AnimeDetailedView(link);
            adv.Show();
        }

        #region designer
        private Label title;
        private Button button1;
        private PictureBox animeCover;
        private System.Windows.Forms.Timer timer1;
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
        /// timer1 is enabled here, so the row begins matching its width to the parent panel as soon
        /// as it is created.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(favEntry));
            this.title = new Label();
            this.button1 = new Button();
            this.animeCover = new PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((ISupportInitialize)(this.animeCover)).BeginInit();
            this.SuspendLayout();
            // 
            // title
            // 
            this.title.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.title.Font = new Font("Adobe Fan Heiti Std B", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.title.ForeColor = Color.DarkOrchid;
            this.title.Location = new Point(68, 9);
            this.title.Name = "title";
            this.title.Size = new Size(290, 44);
            this.title.TabIndex = 0;
            this.title.Text = "Anime Title";
            this.title.TextAlign = ContentAlignment.MiddleLeft;
            this.title.Click += new EventHandler(this.AnimeCover_Click);
            this.title.MouseEnter += new EventHandler(this.Title_MouseEnter);
            this.title.MouseLeave += new EventHandler(this.Title_MouseLeave);
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button1.BackColor = Color.Black;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.button1.FlatAppearance.MouseOverBackColor = Color.Red;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Font = new Font("Simplex_IV25", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(364, 6);
            this.button1.Name = "button1";
            this.button1.Size = new Size(50, 50);
            this.button1.TabIndex = 1;
            this.button1.Text = "X";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.Button1_Click);
            this.button1.MouseEnter += new EventHandler(this.Button1_MouseEnter);
            this.button1.MouseLeave += new EventHandler(this.Button1_MouseLeave);
            // 
            // animeCover
            // 
            this.animeCover.Image = ((Image)(resources.GetObject("animeCover.Image")));
            this.animeCover.Location = new Point(12, 6);
            this.animeCover.Name = "animeCover";
            this.animeCover.Size = new Size(50, 50);
            this.animeCover.SizeMode = PictureBoxSizeMode.Zoom;
            this.animeCover.TabIndex = 2;
            this.animeCover.TabStop = false;
            this.animeCover.Click += new EventHandler(this.AnimeCover_Click);
            this.animeCover.MouseEnter += new EventHandler(this.AnimeCover_MouseEnter);
            this.animeCover.MouseLeave += new EventHandler(this.AnimeCover_MouseLeave);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new EventHandler(this.Timer1_Tick);
            // 
            // favEntry
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(426, 62);
            this.Controls.Add(this.animeCover);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.title);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "favEntry";
            this.Text = "favEntry";
            this.Load += new EventHandler(this.FavEntry_Load);
            this.Click += new EventHandler(this.AnimeCover_Click);
            this.MouseEnter += new EventHandler(this.FavEntry_MouseEnter);
            this.MouseLeave += new EventHandler(this.FavEntry_MouseLeave);
            ((ISupportInitialize)(this.animeCover)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Hosts the favourites list and search box, and owns the file that the rows are read from and
    /// written back to.
    /// </summary>
    public class Favourites : Form
    {
        #region favouriteVars
        /// <summary>
        /// A relative path, so it is resolved against the process's current working directory.
        /// </summary>
        string fileName = "Resources/Favourites.avf";
        public List<favEntry> favEntries;
        /// <summary>
        /// Parallel lists: animeNames[i] is always the title field of fileDataList[i], and Search
        /// relies on this to find the line behind a matching title.
        /// </summary>
        List<string> fileDataList, animeNames;
        /// <summary>
        /// Holds the most recently built row; RemoveFromFavourites and the text handler declare
        /// locals of the same name that hide it.
        /// </summary>
        favEntry fe;

        //for search
        string searchString;
        #endregion

        #region constructor
        public Favourites()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// When the file is missing, the lists stay null, so search and removal have no data to
        /// work with.
        /// </summary>
        private void Favourites_Load(object sender, EventArgs e)
        {
            //collects lines from the favourites file and adds them to the page
            flowLayoutPanel1.VerticalScroll.Visible = true;
            if (File.Exists(fileName))
            {
                favEntries = new List<favEntry>();
                animeNames = new List<string>();
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs);
                fileDataList = new List<string>();
                while (!sr.EndOfStream)
                {
                    fileDataList.Add(sr.ReadLine());
                }
                sr.Close();
                foreach (string s in fileDataList)
                {
                    // Each line must split into at least three fields; for example "<base64>~Some
                    // Show~<link>" gives image, title and link at indexes 0, 1 and 2.
                    string[] sArr = s.Split('~');
                    animeNames.Add(sArr[1]);
                    //0 = image in base64
                    //1 = anime title
                    //2 = anime link
                    FavouriteDataClass fdc = new FavouriteDataClass(sArr[1], new Uri(sArr[2]), sArr[0]);
                    fe = new favEntry(fdc);
                    // A form has to be non-top-level before WinForms lets it be added as a child
                    // control of the panel.
                    fe.TopLevel = false;
                    fe.parent = this;
                    fe.Show();
                    favEntries.Add(fe);
                    this.flowLayoutPanel1.Controls.Add(fe);
                }
            }
            // Catches both a missing file and a file with no lines.
            if (flowLayoutPanel1.Controls.Count <= 0)
            {
                label1.Text = "Nothing here";
            }
        }

        #region removeFromFavs
        //removes anime from the favourites file using title
        public void RemoveFromFavourites(string animeTitle, favEntry fe)
        {
            // Matches on title text, so when two lines share a title only the first one is
            // removed.
            for (int i = 0; i < fileDataList.Count; i++)
            {
                string[] sArr = fileDataList[i].Split('~');
                if (animeTitle == sArr[1])
                {
                    fileDataList.RemoveAt(i);

                    // List.Remove also drops only the first equal title, which keeps both lists
                    // aligned with fileDataList.
                    animeNames.Remove(animeTitle);
                    this.favEntries.Remove(fe);
                    break;
                }
            }

            // The file is rewritten even when no title matched, and the success message is shown
            // either way.
            this.saveFavourites(fileDataList);

            MessageBox.Show($"Successfully removed {animeTitle} from favourites");
        }

        //save favourites to the favourites file from a list
        private void saveFavourites(List<string> data)
        {
            // FileMode.Create truncates any existing file, so the list passed in becomes the
            // entire new content.
            FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            foreach (string s in data)
            {
                sw.WriteLine(s);
            }
            sw.Close();
        }
        #endregion

        #region searchFavs
        //search for an anime with the string inside using AnimeNames
        void Search()
        {
            // Runs on the UI thread, so the entries' timers tick, and only fills favEntries. The
            // caller shows the entries and adds them to the panel.
            if (searchString != "Search" && searchString.Length > 0)
            {
                // searchString is already lowercased by the caller, so lowercasing each title
                // makes the match case-insensitive; for example "to" matches "Toradora" at index
                // 0, and the row is built from fileDataList[0].
                for (int i = 0; i < animeNames.Count; i++)
                {
                    if (animeNames[i].ToLower().Contains(searchString))
                    {
                        try
                        {
                            // Any line that fails to split or parse is skipped silently, and the
                            // other matches are still added.
                            string[] sArr = fileDataList[i].Split('~');
                            //0 = image in base64
                            //1 = anime title
                            //2 = anime link
                            FavouriteDataClass fdc = new FavouriteDataClass(sArr[1], new Uri(sArr[2]), sArr[0]);
                            fe = new favEntry(fdc)
                            {
                                TopLevel = false,
                                parent = this
                            };
                            favEntries.Add(fe);
                        }
                        catch (Exception)
                        {

                        }
                    }

                }
            }
            else if (searchString.Length <= 0)
            {
                // An empty search box rebuilds one row for every stored line.
                foreach (string s in fileDataList)
                {
                    string[] sArr = s.Split('~');
                    //0 = image in base64
                    //1 = anime title
                    //2 = anime link
                    FavouriteDataClass fdc = new FavouriteDataClass(sArr[1], new Uri(sArr[2]), sArr[0]);
                    fe = new favEntry(fdc)
                    {
                        TopLevel = false,
                        parent = this
                    };
                    favEntries.Add(fe);
                }
            }
        }
        #endregion

        #region otherEvents
        private void TextBox1_TextChanged(object sender, EventArgs e)
        {
            // favEntries is only created when Load finds the file, so typing does nothing
            // otherwise.
            if (favEntries == null)
                return;

            searchString = textBox1.Text.ToLower();
            foreach (favEntry fe in favEntries)
            {
                // The old rows are closed before the panel is cleared, so each search starts from
                // fresh rows instead of reusing them.
                fe.Close();
            }
            this.favEntries.Clear();
            this.flowLayoutPanel1.Controls.Clear();

            Search();

            // When nothing matches, the panel stays empty, and the "Nothing here" text from Load
            // is not set again.
            if (favEntries.Count > 0)
            {
                foreach (favEntry fe in favEntries)
                {
                    fe.Show();
                    this.flowLayoutPanel1.Controls.Add(fe);
                }
            }
        }
        #endregion

        #region designer
        private Label label1;
        public FlowLayoutPanel flowLayoutPanel1;
        private TextBox textBox1;
        private newProgressBar newProgressBar1;
        private newProgressBar newProgressBar2;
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
        /// The minimum and maximum sizes are equal, so the window cannot be resized, and each row's
        /// timer only has to follow the panel's width.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.textBox1 = new TextBox();
            this.newProgressBar1 = new newProgressBar();
            this.newProgressBar2 = new newProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = Color.Black;
            this.label1.Dock = DockStyle.Top;
            this.label1.Font = new Font("Adobe Fan Heiti Std B", 20.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = Color.DarkOrchid;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(451, 37);
            this.label1.TabIndex = 1;
            this.label1.Text = "Favourites";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = Color.Black;
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new Point(0, 66);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(451, 557);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(28)))), ((int)(((byte)(28)))));
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Dock = DockStyle.Top;
            this.textBox1.Font = new Font("Adobe Fan Heiti Std B", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            this.textBox1.ForeColor = Color.DarkOrchid;
            this.textBox1.Location = new Point(0, 39);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(451, 27);
            this.textBox1.TabIndex = 3;
            this.textBox1.Text = "Search";
            this.textBox1.TextAlign = HorizontalAlignment.Center;
            this.textBox1.TextChanged += new EventHandler(this.TextBox1_TextChanged);
            // 
            // newProgressBar1
            // 
            this.newProgressBar1.BackColor = Color.Black;
            this.newProgressBar1.Dock = DockStyle.Top;
            this.newProgressBar1.ForeColor = Color.DarkOrchid;
            this.newProgressBar1.Location = new Point(0, 37);
            this.newProgressBar1.Name = "newProgressBar1";
            this.newProgressBar1.Size = new Size(451, 2);
            this.newProgressBar1.TabIndex = 4;
            this.newProgressBar1.Value = 100;
            // 
            // newProgressBar2
            // 
            this.newProgressBar2.BackColor = Color.Black;
            this.newProgressBar2.Dock = DockStyle.Top;
            this.newProgressBar2.ForeColor = Color.DarkOrchid;
            this.newProgressBar2.Location = new Point(0, 66);
            this.newProgressBar2.Name = "newProgressBar2";
            this.newProgressBar2.Size = new Size(451, 2);
            this.newProgressBar2.TabIndex = 5;
            this.newProgressBar2.Value = 100;
            // 
            // Favourites
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(28)))), ((int)(((byte)(28)))));
            this.ClientSize = new Size(451, 623);
            this.Controls.Add(this.newProgressBar2);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.newProgressBar1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximumSize = new Size(467, 662);
            this.MinimumSize = new Size(467, 662);
            this.Name = "Favourites";
            this.Text = "Favourites";
            this.Load += new EventHandler(this.Favourites_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
