/*
 * Caches downloaded bytes on disk under persistentDataPath/cache. Each file is named by the hex
 * MD5 of its url, then "_", then the version. Write deletes every earlier file of the url before
 * saving, and Read finds only the exact version asked for. nUpdateVersion and UpdateList decide
 * from the versions in the file names which rows need a fresh download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// The file cache under persistentDataPath: one file per url, named with its version.
    /// </summary>
    public static class CachingMng
    {
        private static string Folder
        {
            get { return System.IO.Path.Combine(Application.persistentDataPath, "cache"); }
        }

        private static string Key(string url)
        {
            // Hashing gives a fixed 32-character hex name whatever characters the url holds.
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(url)));
        }

        private static string Path(string url, int version)
        {
            return System.IO.Path.Combine(Folder, Key(url) + "_" + version);
        }

        private static string[] Cached(string url)
        {
            // The "_*" pattern matches every cached version of the url; a missing folder means
            // none.
            return Directory.Exists(Folder) ? Directory.GetFiles(Folder, Key(url) + "_*") : new string[0];
        }

        /// <summary>
        /// True when the cached copy of the url is older than the version, or there is none.
        /// </summary>
        public static bool nUpdateVersion(string url, int version)
        {
            foreach (string file in Cached(url))
            {
                // The hex key has no '_', so the last '_' is always the separator. With a file
                // ending "_3" and version 5, the loop goes on; with "_7", it returns false, since
                // a newer copy counts as current.
                if (int.Parse(file.Substring(file.LastIndexOf('_') + 1)) >= version)
                {
                    return false;
                }
            }
            return true;
        }

        public static void CleanFileCache()
        {
            if (Directory.Exists(Folder))
            {
                // Recursive delete. Afterwards every Read returns null, so each versioned request
                // downloads again.
                Directory.Delete(Folder, true);
            }
        }

        internal static byte[] Read(string url, int version)
        {
            string file = Path(url, version);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>
        /// Keeps this version only.
        /// </summary>
        internal static void Write(string url, int version, byte[] data)
        {
            foreach (string file in Cached(url))
            {
                // Clearing every version first leaves at most one file per url.
                File.Delete(file);
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path(url, version), data);
        }

        /// <summary>
        /// Rows "id,name,url,version,size" (url under Entry.getpath) whose bundles need a download.
        /// </summary>
        internal static List<UpdateAsset> UpdateList(List<string> rows)
        {
            List<UpdateAsset> updatelist = new List<UpdateAsset>();
            foreach (string row in rows)
            {
                string[] values = row.Trim().Split(',');
                // The url is built as AudioClipManager.StartLoading builds it, so this check looks
                // at the same files those downloads write.
                string url = Entry.getpath + values[2];
                int version = Convert.ToInt32(values[3]);
                if (nUpdateVersion(url, version))
                {
                    // The id is passed as 0; the size comes from the fifth column.
                    updatelist.Add(new UpdateAsset(0, url, version, values[1], Convert.ToInt32(values[4])));
                }
            }
            return updatelist;
        }
    }
}
