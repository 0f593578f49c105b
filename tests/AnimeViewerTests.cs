/*
 * Drives the program's forms through NUnit against the local site, which is started once on port
 * 8091, with every test on a single-threaded apartment. Each test runs in a new temporary working
 * directory holding an empty Resources folder, so Favourites.avf and downloads.avd start absent,
 * and it resets the shared Settings in memory. A timer checks for modal dialogs every 100 ms,
 * records their text in said and clicks a button whose caption is in answers, so a test sets
 * answers before the action that raises a dialog. Waits go through Until, which pumps messages
 * until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AnimeViewer.Properties;
using AxWMPLib;
using NUnit.Framework;
using WMPLib;

namespace AnimeViewer.Tests
{
    // Each test uses the program as a user would, against the stand-in site; dialogs are answered by clicking their buttons.
    [TestFixture, Apartment(ApartmentState.STA)]
    public class AnimeViewerTests
    {
        /// <summary>
        /// This is the root address with a trailing slash, so tests append paths such as anime/…
        /// directly.
        /// </summary>
        static string site;
        /// <summary>
        /// These are the PNG bytes fetched once and reused as the favourites' base64 image and the
        /// player's cover.
        /// </summary>
        static byte[] cover;
        List<string> said;
        /// <summary>
        /// The first button in the dialog's own control order whose caption is listed is clicked,
        /// whatever the order of this array.
        /// </summary>
        string[] answers;
        System.Windows.Forms.Timer answerer;

        [OneTimeSetUp]
        public void StartSite()
        {
            site = AnimeSite.Site.Start(8091);
            cover = new WebClient().DownloadData(site + "cover.png");
        }

        [SetUp]
        public void SetUp()
        {
            // The parent of the new Resources folder becomes the current directory, so the
            // program's relative Resources/… paths land there.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Resources")).Parent.FullName);
            // Settings.Default is static and shared by all tests; these resets are not saved,
            // which the Reload in the last test depends on.
            Settings.Default.ViewHistory.Clear();
            Settings.Default["PreferDubs"] = false;
            said = new List<string>();
            // OK answers message boxes and Save answers the save dialog.
            answers = new[] { "OK", "Save" };
            answerer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
            answerer.Tick += (sender, e) =>
            {
                // The list is copied because clicking closes the dialog and changes OpenForms
                // during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // The private msgbox_text field is read where the dialog has one; otherwise
                    // the title is recorded, which is how Save As appears in said.
                    said.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) ?? dialog.Text);
                    All(dialog).OfType<Button>().First(b => answers.Contains(b.Text)).PerformClick();
                }
            };
        }

        [TearDown]
        public void TearDown()
        {
            // The timer is disposed first so it cannot click into forms that are being disposed.
            answerer.Dispose();
            // The list is copied because disposing a form removes it from OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
        }

        [Test]
        public void FavouritesListsTheSavedLinesOrSaysNothingHere()
        {
            // With no Favourites.avf, the form shows only the Nothing here label.
            Assert.That(Label(Open(new Favourites()), "label1"), Is.EqualTo("Nothing here"));
            Favourites favourites = Open(SaveFavourites());
            Assert.That(favourites.flowLayoutPanel1.Controls.Cast<favEntry>().Select(e => Label(e, "title")), Is.EqualTo(new[] { "Sky-High Knights", "Quiet Garden" }));
        }

        [Test]
        public void SearchShowsTheTitlesHoldingTheTextIgnoringCaseAndAllWhenEmpty()
        {
            Favourites favourites = Open(SaveFavourites());
            TextBox search = (TextBox)favourites.Controls.Find("textBox1", true)[0];
            // Upper-case GARDEN still matches Quiet Garden.
            search.Text = "GARDEN";
            Assert.That(favourites.flowLayoutPanel1.Controls.Cast<favEntry>().Select(e => Label(e, "title")), Is.EqualTo(new[] { "Quiet Garden" }));
            Until(() => favourites.favEntries[0].Width == favourites.flowLayoutPanel1.Width - 25);
            search.Text = "";
            Assert.That(favourites.flowLayoutPanel1.Controls.Count, Is.EqualTo(2));
        }

        [Test]
        public void RemovingAFavouriteTakesItsLineFromTheFile()
        {
            Favourites favourites = Open(SaveFavourites());
            ((Button)favourites.favEntries[0].Controls.Find("button1", true)[0]).PerformClick();
            // The first entry's remove button is clicked, so only the Quiet Garden line may
            // remain.
            Assert.That(said, Is.EqualTo(new[] { "Successfully removed Sky-High Knights from favourites" }));
            Assert.That(File.ReadAllLines("Resources/Favourites.avf").Single(), Does.EndWith("~Quiet Garden~" + site + "anime/quiet-garden"));
        }

        [Test]
        public void ClickingAFavouriteOpensItsDetails()
        {
            Favourites favourites = Open(SaveFavourites());
            // Label has no PerformClick, so its protected OnClick is called by reflection.
            Invoke(favourites.favEntries[1].Controls.Find("title", true)[0], "OnClick", EventArgs.Empty);
            Until(() => Application.OpenForms.Cast<Form>().Any(f => f is AnimeDetailedView && f.Text == "Quiet Garden"));
        }

        [Test]
        public void DetailsShowTheAnimeAddItToFavouritesAndResumeAnEpisode()
        {
            // Open's single DoEvents lets Load run its blocking download, so the title is set
            // before the checks.
            AnimeDetailedView details = Open(new AnimeDetailedView(new Uri(site + "anime/sky-high-knights")));
            Assert.That(details.Text, Is.EqualTo("Sky-High Knights"));
            Assert.That(All(details).OfType<Button>().Select(b => b.Text).Where(t => t.StartsWith("Episode")), Is.EqualTo(new[] { "Episode 1", "Episode 2", "Episode 3" }));

            Button("Add to Favourites", details).PerformClick();
            Assert.That(Open(new Favourites()).favEntries.Select(e => Label(e, "title")), Is.EqualTo(new[] { "Sky-High Knights" }));

            // This is an entry in the player's format: position 600.5 of a 1420-second episode.
            Settings.Default.ViewHistory.Add($"Sky-High Knights~Episode 2~{site}watch/sky-high-knights/2/sub~600.5~1420");
            Button("Episode 2", details).PerformClick();
            AnimePlayer player = Application.OpenForms.OfType<AnimePlayer>().Single();
            Until(() => Media(player).playState == WMPPlayState.wmppsPlaying);
            // The upper bound leaves a few seconds for clock-driven playback between resuming and
            // this check.
            Assert.That(Media(player).Ctlcontrols.currentPosition, Is.InRange(600.5, 610));
        }

        [Test]
        public void PlayingTakesTheVideoFromThe16thScriptAndTheDubWhenPreferred()
        {
            AnimePlayer player = Play(1);
            Assert.That(Media(player).URL, Is.EqualTo(site + "video/sky-high-knights/1/sub.mp4"));
            Thread.Sleep(1000);
            Application.DoEvents();
            // After one real second of playback, a position above 0.9 shows that the clock kept
            // running.
            Assert.That(Media(player).Ctlcontrols.currentPosition, Is.GreaterThan(0.9), "the page stops loading once the video plays");
            Settings.Default["PreferDubs"] = true;
            player = Play(1);
            Assert.That(Media(player).URL, Is.EqualTo(site + "video/sky-high-knights/1/dub.mp4"));
            Assert.That(Item(player, "LanguageIndicator").Text, Is.EqualTo("English dubbed"));
            Assert.That(Media(Play(3)).URL, Is.EqualTo(site + "video/sky-high-knights/3/sub.mp4"), "an episode with no dub plays subbed");
            // The private extractVideoURL is called by reflection with a script that holds no
            // link.
            Assert.That(Invoke(player, "extractVideoURL", "var ads = [];"), Is.Empty, "a 16th script with no link gives none");
        }

        [Test]
        public void SwitchingLanguagePlaysTheOtherVideoAtTheSamePosition()
        {
            AnimePlayer player = Play(1);
            Thread.Sleep(1500);
            Item(player, "LanguageSwitcher").PerformClick();
            Until(() => Media(player).URL.EndsWith("dub.mp4") && Media(player).playState == WMPPlayState.wmppsPlaying);
            Assert.That(Media(player).Ctlcontrols.currentPosition, Is.GreaterThan(1.4));
            Assert.That(Item(player, "LanguageSwitcher").Text, Is.EqualTo("Switch to sub"));
        }

        [Test]
        public void DownloadingSavesTheVideoAndLogsTheWholeTitle()
        {
            AnimePlayer player = Play(1);
            ToolStripItem download = Item(player, "downloadEpisodeToolStripMenuItem");
            download.PerformClick();
            // The second click comes while the first download runs, so said holds the save dialog
            // title, then the in-progress box, then the finish box.
            download.PerformClick();
            Until(() => said.Contains("Download Finished !!"));
            Assert.That(said, Is.EqualTo(new[] { "Save As", "Download Already in Progress!!!", "Download Finished !!" }));
            // The log line is split on ';', where fields 1 and 2 hold the title and episode and
            // field 4 holds the saved file's path.
            string[] log = File.ReadAllLines("Resources/downloads.avd").Single().Split(';');
            Assert.That(log.Skip(1).Take(2), Is.EqualTo(new[] { "Sky-High Knights", "Episode 1" }));
            Assert.That(new FileInfo(log[4]).Length, Is.EqualTo(10000000));
            File.Delete(log[4]);

            // Cancel dismisses the save dialog and OK closes the Invalid Filename box that
            // follows.
            answers = new[] { "Cancel", "OK" };
            download.PerformClick();
            Assert.That(said.Last(), Is.EqualTo("Invalid Filename"));
        }

        [Test]
        public void DownloadSizesAndRateShowInTheirUnits()
        {
            // The player is built only to reach its private helpers, with a null cover.
            AnimePlayer player = new AnimePlayer("Sky-High Knights", "Episode 1", site, null);
            Assert.That(Invoke(player, "convertData", 500.0), Is.EqualTo("500.00 B"));
            // Units step by 1,000,000, so 1,500,000 bytes reads 1.50 MB.
            Assert.That(Invoke(player, "convertData", 1500000.0), Is.EqualTo("1.50 MB"));

            // The start is moved 2.7 s back: 3,500,000 bytes over about 2.7 s is about 1,296,000
            // per second, which shows as 1.29… Mb/s.
            player.GetType().GetField("downloadStartTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, DateTime.Now.AddSeconds(-2.7));
            // The constructor is not public, so it is called by reflection with 35 percent, no
            // user state, and 3,500,000 of 10,000,000 bytes.
            object progress = typeof(DownloadProgressChangedEventArgs).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0].Invoke(new object[] { 35, null, 3500000L, 10000000L });
            Invoke(player, "DownloadProgress", null, progress);
            string text = Item(player, "downloadEpisodeToolStripMenuItem").Text;
            Assert.That(text, Does.StartWith("3.50 MB / 10.00 MB @ 1.29").And.EndWith(" Mb/s"));
        }

        [Test]
        public void ClosingMidEpisodeAsksDuringADownloadAndKeepsOneEntryPerTitle()
        {
            // This is another episode of the same title, which must be gone after the close.
            Settings.Default.ViewHistory.Add("Sky-High Knights~Episode 3~x~5~1420");
            AnimePlayer player = Play(1);
            // Save answers the save dialog, OK the box that follows, and No refuses the close.
            answers = new[] { "Save", "OK", "No" };
            Item(player, "downloadEpisodeToolStripMenuItem").PerformClick();
            player.Close();
            Assert.That(said.Last(), Does.StartWith("There is a download in progress."));
            Assert.That(player.IsDisposed, Is.False);

            answers = new[] { "Yes" };
            player.Close();
            Assert.That(player.IsDisposed, Is.True);
            // Trim drops the line break that ends the log line.
            File.Delete(File.ReadAllText("Resources/downloads.avd").Split(';')[4].Trim());
            // Reload reads the saved settings, so these checks pass only if the player saved its
            // history on closing.
            Settings.Default.Reload();
            string[] entry = Settings.Default.ViewHistory.Cast<string>().Single().Split('~');
            Assert.That(entry.Take(3), Is.EqualTo(new[] { "Sky-High Knights", "Episode 1", site + "watch/sky-high-knights/1/sub" }));
            Assert.That(double.Parse(entry[3]), Is.GreaterThan(0).And.LessThan(1420));
            Assert.That(entry[4], Is.EqualTo("1420"));
        }

        /// <summary>
        /// The lines are written before Favourites is constructed, so it reads both when it is
        /// shown.
        /// </summary>
        Favourites SaveFavourites()
        {
            string image = Convert.ToBase64String(cover);
            File.WriteAllLines("Resources/Favourites.avf", new[] { $"{image}~Sky-High Knights~{site}anime/sky-high-knights", $"{image}~Quiet Garden~{site}anime/quiet-garden" });
            return new Favourites();
        }

        AnimePlayer Play(int episode)
        {
            AnimePlayer player = Open(new AnimePlayer("Sky-High Knights", "Episode " + episode, $"{site}watch/sky-high-knights/{episode}/sub", Image.FromStream(new MemoryStream(cover))));
            Until(() => Media(player).playState == WMPPlayState.wmppsPlaying);
            return player;
        }

        /// <summary>
        /// One DoEvents lets the Load handler and the first paint run before the caller continues.
        /// </summary>
        static T Open<T>(T form) where T : Form
        {
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Each pass checks the deadline first, so a condition never met fails as timed out after
        /// 20 seconds, with 20 ms between checks.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); !done(); Thread.Sleep(20))
            {
                Assert.That(DateTime.Now, Is.LessThan(end), "timed out");
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Controls are listed depth first, each parent before its children.
        /// </summary>
        static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Single throws when no button, or more than one, has the text.
        /// </summary>
        static Button Button(string text, Control form) => All(form).OfType<Button>().Single(b => b.Text == text);

        static string Label(Control form, string name) => form.Controls.Find(name, true)[0].Text;

        static ToolStripItem Item(Form player, string name) => player.MainMenuStrip.Items[name];

        static AxWindowsMediaPlayer Media(Form player) => (AxWindowsMediaPlayer)player.Controls.Find("axWindowsMediaPlayer1", true)[0];

        /// <summary>
        /// Only private or protected instance methods are found.
        /// </summary>
        static object Invoke(object target, string method, params object[] arguments) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
    }
}
