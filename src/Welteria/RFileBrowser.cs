/*
 * Lists a directory's subfolders and files as instantiated UI rows, tracks the current directory
 * and the chosen file, and raises events when either changes. Rows are RFileInfo instances whose
 * toggles call back into SetDirectory or SelectFile, and the one-argument SetDirectory rebuilds
 * the list through PopulateWindow. The extension filter and custom icons are stored state read on
 * each rebuild, so changing them shows only after the next rebuild. The constructor without UI
 * arguments leaves the prefab and content transform unset, and PopulateWindow reads both.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Welteria
{
    public class RFileBrowser
    {
        public DirectoryInfo CurrentDirectory { get; set; }
        public RFileInfo SelectedFile { get; private set; }
        /// <summary>
        /// Maps a file extension including its leading dot, such as ".mp3", to a Resources sprite
        /// path; filled by AddCustomIcon and read in PopulateWindow.
        /// </summary>
        protected Dictionary<string, string> KnownExtensions { get; set; }

        private readonly RFileInfo FilePrefab;
        private readonly Transform FileScrollViewContent;
        /// <summary>
        /// Search pattern handed to GetFiles, such as "*.mp3"; an empty value lists every file.
        /// </summary>
        private string FileExtension;

        public delegate void FileSelectedDelegate(RFileInfo file);
        public event FileSelectedDelegate OnFileSelected;

        public delegate void DirectorySelectedDelegate(string file);
        public event DirectorySelectedDelegate OnDirectorySelected;


        /// <summary>
        /// An empty directory falls back to the process's working directory; no rows exist until
        /// PopulateWindow or the one-argument SetDirectory runs.
        /// </summary>
        public RFileBrowser(RFileInfo filePrefab, Transform fileScrollViewContent, string fileExtension = "", string directory = "")
        {
            this.FilePrefab = filePrefab;
            this.FileScrollViewContent = fileScrollViewContent;
            this.FileExtension = fileExtension;
            this.KnownExtensions = new Dictionary<string, string>();
            CurrentDirectory =
                string.IsNullOrEmpty(directory) ?
                new DirectoryInfo(Directory.GetCurrentDirectory()) :
                new DirectoryInfo(directory);
        }

        /// <summary>
        /// Like the first constructor, but also adds one drive row per logical drive under
        /// drivesScrollViewContent; the drive prefab is used only here and is not kept.
        /// </summary>
        public RFileBrowser(RFileInfo filePrefab, RDriveInfo drivePrefab, Transform fileScrollViewContent, Transform drivesScrollViewContent, string fileExtension = "", string directory = "")
        {
            this.FilePrefab = filePrefab;
            this.FileScrollViewContent = fileScrollViewContent;
            this.FileExtension = fileExtension;
            this.KnownExtensions = new Dictionary<string, string>();
            CurrentDirectory =
                string.IsNullOrEmpty(directory)?
                new DirectoryInfo(Directory.GetCurrentDirectory()): 
                new DirectoryInfo(directory);

            var Drives = GetDrives();
            foreach (DirectoryInfo Drive in Drives)
            {
                RDriveInfo obj = GameObject.Instantiate(drivePrefab, drivesScrollViewContent);
                // Copies the prefab's local scale onto each instance after it is parented.
                obj.transform.localScale = drivePrefab.transform.localScale;
                obj.Assign(Drive.FullName, this);
            }
        }

        /// <summary>
        /// Holds no prefab or content transform, so only path handling and file queries apply to
        /// this instance.
        /// </summary>
        public RFileBrowser(string fileExtension = "", string directory = "")
        {
            this.FileExtension = fileExtension;
            this.KnownExtensions = new Dictionary<string, string>();
            CurrentDirectory =
                string.IsNullOrEmpty(directory) ?
                new DirectoryInfo(Directory.GetCurrentDirectory()) :
                new DirectoryInfo(directory);
        }

        /// <summary>
        /// At a root, where Parent is null, nothing happens; otherwise it moves up and repopulates
        /// through SetDirectory.
        /// </summary>
        public void OneLevelBack()
        {
            if (CurrentDirectory.Parent != null)
            {
                SetDirectory(CurrentDirectory.Parent.FullName);
            }
        }

        public void PopulateWindow()
        {
            if (FileScrollViewContent.childCount > 0)
            {
                // Every existing child must carry a LayoutElement; children marked ignoreLayout
                // are kept and all others are destroyed, which Unity carries out at the end of the
                // frame.
                foreach (var obj in FileScrollViewContent.Cast<Transform>().Where(t => !t.GetComponent<LayoutElement>().ignoreLayout))
                {
                    GameObject.Destroy(obj.gameObject);
                }
            }

            // Directories are instantiated before files, so folders come first in the list order.
            var directories = GetDirectories(CurrentDirectory);
            foreach (DirectoryInfo directory in directories)
            {
                RFileInfo obj = GameObject.Instantiate(FilePrefab, FileScrollViewContent);
                obj.transform.localScale = FilePrefab.transform.localScale;
                obj.FileType = FileType.Directory;
                obj.FileName = directory.Name;
                obj.Browser = this;
                obj.Assign();
            }


            var files = GetFiles(CurrentDirectory, FileExtension);
            foreach (FileInfo file in files)
            {
                RFileInfo obj = GameObject.Instantiate(FilePrefab, FileScrollViewContent);
                obj.transform.localScale = FilePrefab.transform.localScale;
                // Setting FileType loads the default file sprite; a registered icon for the
                // extension then replaces it, so these two steps must stay in this order.
                obj.FileType = FileType.File;
                if (KnownExtensions.Count > 0)
                {
                    if (KnownExtensions.ContainsKey(file.Extension))
                    {
                        obj.SetSprite(KnownExtensions[file.Extension]);
                    }
                }
                obj.FileName = file.Name;
                obj.Browser = this;
                // Assign runs last because the listeners it adds read FileType, FileName and
                // Browser.
                obj.Assign();
            }
        }

        /// <returns>False => The directory is invalid</returns>
        public bool SetDirectory(string directory)
        {
            // A missing directory returns false and leaves the current directory and the list
            // untouched.
            if (!Directory.Exists(directory))
                return false;
            CurrentDirectory = new DirectoryInfo(directory);
            // Listeners receive the new path before the list is rebuilt.
            OnDirectorySelected?.Invoke(directory);
            PopulateWindow();
            return true;
        }

        /// <summary>
        /// Same check and update as the one-argument form, but it neither raises
        /// OnDirectorySelected nor rebuilds the list, so it also works on a browser built without
        /// UI references.
        /// </summary>
        public bool SetDirectory(string directory, string empty)
        {
            if (!Directory.Exists(directory))
                return false;
            CurrentDirectory = new DirectoryInfo(directory);
            return true;
        }



        protected DirectoryInfo[] GetDrives()
        {
            var LogicalDrives = Directory.GetLogicalDrives();
            DirectoryInfo[] drives = new DirectoryInfo[LogicalDrives.Length];
            int i = 0;
            foreach (var Drive in LogicalDrives)
            {
                // Wraps each logical drive root string in the order the system returns them.
                drives[i++] = new DirectoryInfo(Drive);
            }
            return drives;
        }

        public DirectoryInfo[] GetDirectories(DirectoryInfo directory)
        {
            return directory.GetDirectories();
        }

        /// <summary>
        /// An empty ext returns every file; otherwise ext is a search pattern, so "*.mp3" lists
        /// only mp3 files.
        /// </summary>
        public FileInfo[] GetFiles(DirectoryInfo directory, string ext)
        {
            return
                string.IsNullOrEmpty(ext)?
                directory.GetFiles() :
                directory.GetFiles(ext);
        }

        public FileInfo[] GetFiles(DirectoryInfo directory)
        {
            return GetFiles(directory, "");
        }



        /// <summary>
        /// Matches file names case-insensitively against token, so an empty token matches all. With
        /// recursive set, each direct subdirectory is searched with recursive false, so only their
        /// files match, not the current directory's own files or deeper levels.
        /// </summary>
        public FileInfo[] Search(string token, bool recursive)
        {
            var Files = new List<FileInfo>();
            if (recursive)
            {
                var Dirs = GetDirectories(CurrentDirectory);
                foreach (var obj in Dirs)
                {
                    Files.AddRange(Search(token, false, obj));
                }
            }
            else
            {
                Files.AddRange(GetFiles(CurrentDirectory).Where(file => file.Name.ToLower().Contains(token.ToLower())));
            }
            return Files.ToArray();
        }

        /// <summary>
        /// Same as the other overload, rooted at differentDirectory instead of CurrentDirectory.
        /// </summary>
        public FileInfo[] Search(string token, bool recursive, DirectoryInfo differentDirectory)
        {
            var Files = new List<FileInfo>();
            if (recursive)
            {
                var Dirs = GetDirectories(differentDirectory);
                foreach (var obj in Dirs)
                {
                    Files.AddRange(Search(token, false, obj));
                }
            }
            else
            {
                Files.AddRange(GetFiles(differentDirectory).Where(file => file.Name.ToLower().Contains(token.ToLower())));
            }
            return Files.ToArray();
        }

        /// <summary>
        /// The first icon registered for an extension is kept; later ones with the same key are
        /// ignored.
        /// </summary>
        public void AddCustomIcon(string extension, string iconpath)
        {
            if (KnownExtensions.ContainsKey(extension))
                return;
            KnownExtensions.Add(extension, iconpath);
        }

        /// <summary>
        /// Only stores the pattern; the list changes on the next PopulateWindow.
        /// </summary>
        public void SetExtension(string newExtension)
        {
            FileExtension = newExtension;
        }

        /// <summary>
        /// Stores the row before notifying, so handlers can read SelectedFile.
        /// </summary>
        public void SelectFile(RFileInfo rFileInfo)
        {
            SelectedFile = rFileInfo;
            if(OnFileSelected != null)
                OnFileSelected(rFileInfo);
        }
    }
}
