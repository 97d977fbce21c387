/*
 * Drives one row of the file browser: a Text holding the entry name, a child named Image for the
 * icon, and a child named Toggle that reacts to clicks. The owning RFileBrowser sets FileType,
 * FileName and Browser, then calls Assign, which wires the toggle either to open a folder or to
 * select a file. The child components are looked up again on every access, so the prefab must keep
 * those child names.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;


namespace Welteria
{
    public class RFileInfo : MonoBehaviour
    {
        public RFileBrowser Browser { get; set; }


        private FileType _fileType;

        private Text TextComponent => GetComponentInChildren<Text>();
        private Image ImageComponent => transform.Find("Image").GetComponent<Image>();
        private Toggle ToggleComponent => transform.Find("Toggle").GetComponent<Toggle>();

        public string FileName
        {
            get
            {
                return this.TextComponent.text;
            }
            set
            {
                this.TextComponent.text = value;
            }
        }

        /// <summary>
        /// Joins the browser's current directory, as of the moment it is read, with FileName,
        /// adding a separator only when needed: "/sdcard/Music" and "a.mp3" give
        /// "/sdcard/Music/a.mp3", while the root "/" gives "/a.mp3".
        /// </summary>
        public string FullPath => $"{Browser.CurrentDirectory.FullName}" +
                $"{(Browser.CurrentDirectory.FullName.EndsWith(Path.DirectorySeparatorChar.ToString()) ? string.Empty : Path.DirectorySeparatorChar.ToString())}" +
                $"{FileName}";


        public virtual FileType FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                _fileType = value;
                // Each assignment reloads the default icon from Resources; values other than
                // Directory and File keep the current sprite.
                switch (value)
                {
                    case FileType.Directory:
                        ImageComponent.sprite = Resources.Load<Sprite>("UI/directory");
                        break;
                    case FileType.File:
                        ImageComponent.sprite = Resources.Load<Sprite>("UI/mp3");
                        break;
                }
            }
        }

        /// <summary>
        /// Adds new listeners on each call, so it is meant to run once per row.
        /// </summary>
        protected internal virtual void Assign()
        {
            if (this.FileType == FileType.Directory)
            {
                TextComponent.fontStyle = FontStyle.Bold;
                // Any change of a folder's toggle, on or off, opens that folder, building the path
                // the same way as FullPath.
                ToggleComponent.onValueChanged.AddListener(x => Browser.SetDirectory
                    ($"{Browser.CurrentDirectory.FullName}{(Browser.CurrentDirectory.FullName.EndsWith(Path.DirectorySeparatorChar.ToString()) ? 
                    string.Empty : Path.DirectorySeparatorChar.ToString())}{FileName}"));
            }
            else if (this.FileType == FileType.File)
            {
                ToggleComponent.onValueChanged.AddListener(a => {
                    // Turning the previous row's toggle off fires that row's own listener, which
                    // selects nothing because its toggle is now off; a row becomes the selection
                    // only when its toggle ends up on.
                    if (Browser.SelectedFile != null)
                        Browser.SelectedFile.ToggleComponent.isOn = false;
                    if (ToggleComponent.isOn)
                        Browser.SelectFile(this);
                });
            }
        }

        /// <summary>
        /// The argument is a Resources path given without file extension.
        /// </summary>
        public void SetSprite(string file)
        {
            ImageComponent.sprite = Resources.Load<Sprite>(file);
        }
    }
}
