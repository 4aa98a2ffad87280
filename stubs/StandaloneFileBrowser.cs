// Stand-in for the standalone file browser (namespace SFB). It is not its code: the native dialog
// can't be had here, so the dialog's work is done on the console.
using System;
using System.IO;
using System.Linq;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        /// <summary>
        /// Prints the title and the directory's files that a filter lists, then reads one line: a path,
        /// or the name of a file in that directory. An empty line or the end of input cancels.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            Console.WriteLine(title + " (" + directory + ")");
            if (Directory.Exists(directory))
                foreach (var file in Directory.GetFiles(directory).OrderBy(f => f))
                    if (extensions.Any(x => x.Extensions.Any(e => file.EndsWith("." + e))))
                        Console.WriteLine("  " + Path.GetFileName(file));
            var line = Console.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(line)) return new string[0];
            if (directory != null && File.Exists(Path.Combine(directory, line))) line = Path.Combine(directory, line);
            return new[] { line };
        }
    }
}
