// Stand-in support: reads the plain text host file, named by the environment variable
// STANDIN_HOST, that feeds every stand-in in stubs/. One entry a line, fields separated by tabs;
// a field that starts with '#' starts a comment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs
{
    internal static class HostFile
    {
        private static string FileName
        {
            get { return Environment.GetEnvironmentVariable("STANDIN_HOST") ?? throw new InvalidOperationException("STANDIN_HOST names no host file."); }
        }

        /// <summary>A path written in the host file, which is relative to the host file.</summary>
        public static string PathOf(string relative)
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FileName)), relative);
        }

        /// <summary>
        /// The fields after the kind of every line of that kind, padded with "" to fieldCount, so
        /// that a trailing empty field may be left out.
        /// </summary>
        public static List<string[]> Entries(string kind, int fieldCount)
        {
            List<string[]> entries = new List<string[]>();
            foreach (string line in File.ReadAllLines(FileName))
            {
                string[] fields = line.Split('\t').TakeWhile(f => !f.TrimStart().StartsWith("#")).ToArray();
                if (fields.Length > 0 && fields[0].Trim().Equals(kind))
                    entries.Add(fields.Skip(1).Concat(Enumerable.Repeat("", fieldCount)).Take(fieldCount).ToArray());
            }
            return entries;
        }
    }
}
