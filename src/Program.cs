using System;
using System.Windows.Forms;

namespace AnimeViewer
{
    static class Program
    {
        //with an anime page's address, opens its details; without, the favourites
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(args.Length > 0 ? (Form)new AnimeDetailedView(new Uri(args[0])) : new Favourites());
        }
    }
}
