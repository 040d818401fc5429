/*
 * Collects file paths under a folder for wildcard patterns separated by semicolons. For a
 * recursive search with exactly "*.idw;*.dwg" or "*.idw", GetMultiFiles walks the tree itself
 * through RecursiveSearch and SearchDirectory, matching extensions by hand. Any other call runs
 * Directory.GetFiles once per pattern and concatenates the results.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace RalmeNo
{
    public static class FX64GetFiles
    {
        static string ext;

        static FX64GetFiles()
        {
            ext = "";
        }

        public static ArrayList GetMultiFiles(string path, string filter, SearchOption searchOption)
        {
            string[] files;
            ArrayList arrAllFiles = new ArrayList();

            string[] filters = filter.Split(';');

            if (searchOption == SearchOption.AllDirectories && (filter == "*.idw;*.dwg" || filter == "*.idw"))
            {
                return new ArrayList(RecursiveSearch(path, filter, searchOption));
            }
            else
            {
                // A file matched by two patterns is listed twice, and exceptions from
                // Directory.GetFiles reach the caller.
                foreach (string myFilter in filters)
                {
                    files = Directory.GetFiles(path, myFilter, searchOption);
                    foreach (string file in files)
                        arrAllFiles.Add(file);
                }
                return arrAllFiles;
            }
        }

        private static string[] RecursiveSearch(string path,string myFilter, SearchOption searchOption)
        {
            List<string> file_list = new List<string>();
            SearchDirectory(new DirectoryInfo(path), file_list,myFilter);
            return file_list.ToArray();
        }
        /// <summary>
        /// Subdirectories are searched before the current folder's files, so deeper paths come
        /// first. The separate try blocks let a folder whose subfolders can't be listed still add
        /// its own files, and every error is swallowed.
        /// </summary>
        private static void SearchDirectory(
            DirectoryInfo dir_info, List<string> file_list, string myFilter)
        {
            // Search subdirectories.
            try
            {
                DirectoryInfo[] dirs = dir_info.GetDirectories();
                foreach (DirectoryInfo dir in dirs)
                {
                    SearchDirectory(dir, file_list, myFilter);
                }
            }
            catch { }

            // Get the file names.
            try
            {
                FileInfo[] files = dir_info.GetFiles();
                foreach (FileInfo file in files)
                {
                    ext = Path.GetExtension(file.FullName);
                    switch (myFilter)
                    {
                        case "*.idw;*.dwg":
                            // Keeps .idw or .dwg in any letter case: "Plan.DWG" gives ".DWG",
                            // which is lowered to ".dwg" and kept.
                            if (!(ext.ToLower() != ".idw" && ext.ToLower() != ".dwg")) file_list.Add(file.FullName);
                            break;
                        default:
                            if (ext.ToLower() == ".idw") file_list.Add(file.FullName);
                            break;
                    }
                }
            }
            catch { }
        }
    }
}
