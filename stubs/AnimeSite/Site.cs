// Stand-in for the anime site, a server that can't be reached from here. On 127.0.0.1, at the port
// given on its command line, it serves what AnimeViewer reads, made from catalogue.txt beside it:
// /anime/ID, /watch/ID/EPISODE/sub and /dub, /video/ID/EPISODE/sub.mp4 and dub.mp4, /cover.png.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace AnimeSite
{
    public static class Site
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Serving " + Start(int.Parse(args[0])));
            Thread.Sleep(Timeout.Infinite);
        }

        public static string Start(int port)
        {
            string root = $"http://127.0.0.1:{port}/";
            Dictionary<string, string[]> catalogue = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(Site).Assembly.Location), "catalogue.txt"))
                .Where(line => !line.StartsWith("#")).Select(line => line.Split('|')).ToDictionary(anime => anime[0]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(state => Serve(context, root, catalogue));
                }
            }) { IsBackground = true }.Start();
            return root;
        }

        // A catalogue line: id|title|episodes|dubbed episodes|length in seconds|video bytes
        static void Serve(HttpListenerContext context, string root, Dictionary<string, string[]> catalogue)
        {
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string[] anime = path.Length > 1 && catalogue.ContainsKey(path[1]) ? catalogue[path[1]] : null;
            int.TryParse(path.Length > 2 ? path[2] : "", out int episode);
            string language = path.Length > 3 ? Path.GetFileNameWithoutExtension(path[3]) : "";
            bool exists = anime != null && episode >= 1 && episode <= int.Parse(anime[2])
                && (language == "sub" || language == "dub" && episode <= int.Parse(anime[3]));
            byte[] body;
            if (path[0] == "cover.png")
                body = Cover();
            else if (path[0] == "anime" && anime != null)
                body = Encoding.UTF8.GetBytes(AnimePage(anime));
            else if (path[0] == "watch" && exists)
                body = Encoding.UTF8.GetBytes(EpisodePage(root, anime, episode, language));
            else if (path[0] == "video" && exists)
                body = Video(int.Parse(anime[4]), int.Parse(anime[5]));
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            context.Response.ContentLength64 = body.Length;
            // Sent in pieces at a few MB/s, as over a network, so a download shows its progress.
            try
            {
                for (int sent = 0; sent < body.Length; sent += 65536)
                {
                    context.Response.OutputStream.Write(body, sent, Math.Min(65536, body.Length - sent));
                    Thread.Sleep(10);
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away, as a player does once it has read what it needs.
            }
        }

        static string AnimePage(string[] anime)
        {
            string title = WebUtility.HtmlEncode(anime[1]);
            string episodes = string.Concat(Enumerable.Range(1, int.Parse(anime[2])).Select(n => $"<li><a href=\"/watch/{anime[0]}/{n}/sub\">Episode {n}</a></li>"));
            return $"<html><head><title>{title}</title></head><body><h1>{title}</h1><img src=\"/cover.png\"><ul class=\"episodes\">{episodes}</ul></body></html>";
        }

        // The language links, absolute, and 17 scripts with the video link in the 16th.
        static string EpisodePage(string root, string[] anime, int episode, string language)
        {
            string page = $"{root}watch/{anime[0]}/{episode}/";
            string languages = $"<a href=\"{page}sub\">English Subbed </a>" + (episode <= int.Parse(anime[3]) ? $"<a href=\"{page}dub\">English Dubbed </a>" : "");
            string scripts = string.Concat(Enumerable.Repeat("<script>var ads = [];</script>", 15));
            return $"<html><head><title>{WebUtility.HtmlEncode(anime[1])} Episode {episode}</title>{scripts}</head><body><div class=\"sd-nav\">{languages}</div>"
                + $"<script>\nvar player = 1;\nvar file=\"{root}video/{anime[0]}/{episode}/{language}.mp4\";\n</script><script>var done = true;</script></body></html>";
        }

        // An MP4 of an ftyp box, a moov box holding an mvhd box that states the length, and an mdat box padding it to size.
        static byte[] Video(int seconds, int size)
        {
            byte[] video = new byte[size];
            int at = 0;
            Action<long, int> put = (number, bytes) =>
            {
                for (int i = bytes - 1; i >= 0; i--)
                    video[at++] = (byte)(number >> (8 * i));
            };
            Action<string> name = text => { Encoding.ASCII.GetBytes(text).CopyTo(video, at); at += 4; };
            put(16, 4); name("ftyp"); name("isom"); put(0, 4);
            put(116, 4); name("moov");
            put(108, 4); name("mvhd"); put(0, 12); put(1000, 4); put(seconds * 1000L, 4); put(0x00010000, 4); put(0x0100, 2);
            at += 10;
            foreach (long value in new long[] { 0x00010000, 0, 0, 0, 0x00010000, 0, 0, 0, 0x40000000 })
                put(value, 4);
            at += 24;
            put(2, 4);
            put(size - at, 4); name("mdat");
            return video;
        }

        static byte[] Cover()
        {
            using (Bitmap cover = new Bitmap(120, 170))
            using (MemoryStream stream = new MemoryStream())
            {
                cover.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
