/*
 * Hosts the file browser as a scene singleton and loads a chosen mp3 into FFTAnalyzer's audio
 * source. Start builds a browser without UI in any scene with build index above 0; in the first
 * scene it calls Initializing once storage read permission is granted, which opens the remembered
 * or default music folder and may pick a random track. Picking a file raises OnFileSelected, which
 * reaches LoadTrack, while NextTrack and LoadTrackLevel serve later scenes, where a refused file
 * moves on to another random one. LoadTrack stores the folder in the lastSongDirectory preference
 * that Initializing and NextTrack read back.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

namespace Welteria
{
    public class RTestBrowser : Singleton<RTestBrowser>
    {
        public bool IsOpen { get; set; }

        private RFileBrowser Browser;
        [SerializeField]
        private RFileInfo FilePrefab;
        [SerializeField]
        private Transform FileScrollviewContent;
        [SerializeField]
        private string FileExtension;
        [SerializeField]
        private Text PathText;
        public bool SelectRandomlyOnStart;
        public event Action<string> OnSongSelected;

        /// <summary>
        /// Names that are wrapped in bold colour tags in the displayed track name when the file
        /// name contains them.
        /// </summary>
        public static string[] SupportedArtists =
            { "RazzorBlade", "Linkin Park",
            "Madonna", "Shakira", "Major Lazer",
            "KSHMR", "Aoxo", "Enrique Iglesias",
            "Pitbull", "ALESTORM", "Hans Zimmer",
            "Martin Garrix", "Brooks", "Nightwish",
            "R.I.O.", "Marshmello"};

        public void Start()
        {
            // In later scenes the browser gets no UI references and is used only through
            // NextTrack.
            if(SceneManager.GetActiveScene().buildIndex > 0)
            {
                Browser = new RFileBrowser(fileExtension: FileExtension);
                return;
            }
            // On denial a localized message is shown and Initializing is not called, so Browser
            // stays unset.
            if (!UniAndroidPermission.IsPermitted(AndroidPermission.READ_EXTERNAL_STORAGE))
            {
                UniAndroidPermission.RequestPremission(AndroidPermission.READ_EXTERNAL_STORAGE, () => Initializing(), 
                    () => Messages.ShowMessage(LocalizationCore.Get(0)));
            }
            else
            {
                Initializing();
            }
        }


        /// <summary>
        /// Nothing changes if /sdcard/Music is missing, since SetDirectory refuses missing paths.
        /// </summary>
        public void OpenMusic()
        {
            Browser.SetDirectory(Path.DirectorySeparatorChar.ToString() + "sdcard" + Path.DirectorySeparatorChar.ToString() + "Music");
        }

        public void Initializing()
        {
            var failed = false;
            Browser = new RFileBrowser(filePrefab: FilePrefab, fileScrollViewContent: FileScrollviewContent, fileExtension: FileExtension);
            Browser.OnFileSelected += OnFileSelectedEvent;
            Browser.OnDirectorySelected += Browser_OnDirectorySelected;
            // Without a remembered folder it tries /sdcard and then its Music subfolder; failed
            // records that a message was already shown, so the later empty-folder message is not
            // added on top. For example, with /sdcard present, no Music folder and
            // SelectRandomlyOnStart on, the list stays at /sdcard and localized message 1 is
            // shown.
            if (!PlayerPrefs.HasKey("lastSongDirectory"))
            {
                if (Directory.Exists(Path.DirectorySeparatorChar.ToString() + "sdcard"))
                {
                    Browser.SetDirectory(Path.DirectorySeparatorChar.ToString() + "sdcard");
                    if (Directory.Exists(Browser.CurrentDirectory.FullName + Path.DirectorySeparatorChar.ToString() + "Music"))
                    {
                        Browser.SetDirectory(Browser.CurrentDirectory.FullName + Path.DirectorySeparatorChar.ToString() + "Music");
                    }
                    else if (SelectRandomlyOnStart)
                    {
                        Messages.ShowMessage(LocalizationCore.Get(1));
                        failed = true;
                    }
                }
                else if (SelectRandomlyOnStart)
                {
                    // Reached only when /sdcard is missing and a random pick is wanted; the Music
                    // subfolder of the current directory is tried instead.
                    if (Directory.Exists(Browser.CurrentDirectory.FullName + Path.DirectorySeparatorChar.ToString() + "Music"))
                    {
                        Browser.SetDirectory(Browser.CurrentDirectory.FullName + Path.DirectorySeparatorChar.ToString() + "Music");
                    }
                    else
                    {
                        Messages.ShowMessage(LocalizationCore.Get(2));
                        failed = true;
                    }
                }
                else
                {
                    Messages.ShowMessage(LocalizationCore.Get(3));
                    failed = true;
                }
            }
            else 
            {
                // This fires Browser_OnDirectorySelected; its text is replaced at the end of this
                // method unless the DontChangeAudio branch returns first.
                Browser.SetDirectory(PlayerPrefs.GetString("lastSongDirectory"));
            }
            // When the analyzer asks to keep its current audio, the flag is consumed, loading is
            // re-enabled and no track is picked, and PathText keeps the text from the directory
            // event.
            if (FFTAnalyzer.instance.DontChangeAudio)
            {
                FFTAnalyzer.instance.DontChangeAudio = false;
                FFTAnalyzer.instance._canLoad = true;
                return;
            }
            if (SelectRandomlyOnStart)
            {
                // The remembered folder is reopened and a random mp3 in it is loaded; Random.Range
                // with int bounds excludes the upper bound, so the index stays between 0 and
                // Length - 1.
                if (PlayerPrefs.HasKey("lastSongDirectory"))
                {
                    Browser.SetDirectory(PlayerPrefs.GetString("lastSongDirectory"));
                    var files = Browser.CurrentDirectory.GetFiles("*.mp3");
                    if (files.Length > 0)
                    {
                        GetTrack(files[UnityEngine.Random.Range(0, files.Length)].FullName);
                    }
                    else if (!failed && SelectRandomlyOnStart)
                    {
                        Messages.ShowMessage(LocalizationCore.Get(4));
                        failed = true;
                    }
                }
                else
                {
                    var files = Browser.CurrentDirectory.GetFiles("*.mp3");
                    if (files.Length > 0)
                    {
                        GetTrack(files[UnityEngine.Random.Range(0, files.Length)].FullName);
                    }
                    else if (!failed && SelectRandomlyOnStart)
                    {
                        Messages.ShowMessage(LocalizationCore.Get(4));
                        failed = true;
                    }
                }
            }
            PathText.text = Browser.CurrentDirectory.FullName;
        }

        private void Browser_OnDirectorySelected(string file)
        {
            // Shows the path in lower case with diacritics removed, unlike the raw FullName
            // written at the end of Initializing.
            PathText.text = Helper.RemoveDiacritics(file.ToLower());
        }

        public void ParentDirectory()
        {
            Browser.OneLevelBack();
        }


        /// <summary>
        /// Only stored; the list reflects it after the next rebuild.
        /// </summary>
        public void ChangeShownFilesExtension(string newExtension)
        {
            FileExtension = newExtension;
            Browser.SetExtension(newExtension);
        }


        public void OnFileSelectedEvent(RFileInfo f)
        {
            GetTrack(f.FullPath);
        }

        public void GetTrack(string path)
        {
            // Only paths containing ".mp3" in any letter case are loaded; any other path does
            // nothing.
            if (path.ToLower().Contains(".mp3"))
            {
                StartCoroutine(LoadTrack(path));
            }
        }

        public void GetTrackLevel(string path)
        {
            StartCoroutine(LoadTrackLevel(path));
        }

        public RFileBrowser GetBrowser()
        {
            return Browser;
        }

        IEnumerator LoadTrack(string path)
        {
            if (Menu.instance)
            {
                Menu.instance.LoadingAnimation.SetActive(true);
            }
            Resources.UnloadUnusedAssets();
            // In a file URL, % starts an escape and # starts a fragment, so such names are
            // refused: in the first scene the name is shown with those characters in red, and
            // elsewhere another random track is tried.
            if (path.Contains("%") || path.Contains("#"))
            {
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {
                    var name = path.Split(Path.DirectorySeparatorChar).Last();
                    name = name.Replace("%", "<color=red>%</color>");
                    name = name.Replace("#", "<color=red>#</color>");
                    Messages.ShowMessage("<color=#F8FFC9FF>" + name + "</color> " + LocalizationCore.Get(5));
                    Menu.instance.LoadingAnimation.SetActive(false);
                }
                else
                {
                    NextTrack();
                }
                yield break;
            }
            var fileInfo = new FileInfo(path);
            // Integer division rounds the size down to whole mebibytes, so a 25.9 MiB file gives
            // 25 and passes, while 26 MiB or more is refused.
            if (fileInfo.Length / 1024 / 1024 > 25)
            {
                Messages.ShowMessage(LocalizationCore.Get(35));
                Menu.instance.LoadingAnimation.SetActive(false);
                yield break;
            }
            WWW www = new WWW("file://" + path);
            AudioClip audio = www.GetAudioClip(false, false);
            // The clip is decoded whole, without streaming, so its samples can be read for the
            // analysis; the loop waits until the clip reports Loaded or Failed before its length is
            // read.
            while (audio.loadState != AudioDataLoadState.Loaded && audio.loadState != AudioDataLoadState.Failed)
                yield return www;
            www.Dispose();
            // Only tracks from 60 to 480 seconds, one to eight minutes, are played; a file that
            // fails to decode has no length and is refused as too short.
            if (audio.length > 480)
            {
                Messages.ShowMessage(LocalizationCore.Get(6));
                Menu.instance.LoadingAnimation.SetActive(false);
                yield break;
            }
            else if (audio.length < 60)
            {
                Messages.ShowMessage(LocalizationCore.Get(7));
                Menu.instance.LoadingAnimation.SetActive(false);
                yield break;
            }

            // Only the first 100,000 values are copied for analysis; for a stereo clip these
            // interleave both channels, so they cover 50,000 frames.
            int length = 100000;
            float[] samples = new float[length];
            audio.GetData(samples, 0);
            // The analysis job runs while playback starts, and its result is applied only after
            // WaitFor completes.
            var analyzeTrack = new Job(samples, length);
            analyzeTrack.Start();
            // The file name without ".mp3" goes plain into ClearTrackName, while TrackName gets
            // each listed name it contains wrapped in tags, with the replacements chained through
            // Aggregate.
            var track = path.Split(Path.DirectorySeparatorChar).Last().Replace(".mp3", "");
            string plainTrack = track;
            FFTAnalyzer.instance.ClearTrackName = track;
            track = SupportedArtists.Where(artist => plainTrack.Contains(artist))
                .Aggregate(track, (current, artist) =>
                    current.Replace(artist, $"<b><color=#FFC300FF>{artist}</color></b>"));
            FFTAnalyzer.instance.TrackName = track;
            FFTAnalyzer.instance.AudioSource.clip = audio;

            // In the first scene playback starts a third of the way in, at 60 s for a 180 s track,
            // and fades in through PlayFFTSource; other scenes play from the start at the source's
            // current volume.
            if(SceneManager.GetActiveScene().buildIndex == 0)
            {
                FFTAnalyzer.instance.AudioSource.time = FFTAnalyzer.instance.AudioSource.clip.length / 3f;
                StartCoroutine(PlayFFTSource());
            }
            else
            {
                FFTAnalyzer.instance.AudioSource.time = 0;
                FFTAnalyzer.instance.AudioSource.Play();
            }
            FFTAnalyzer.instance._canLoad = true;

            if (SongBar.instance)
            {
                SongBar.instance.Initialize();
            }
            // Written only after a load that passed every check, so NextTrack and later starts
            // reuse this folder.
            PlayerPrefs.SetString("lastSongDirectory", Browser.CurrentDirectory.FullName);
            OnSongSelected?.Invoke(track);
            yield return analyzeTrack.WaitFor();
            FFTAnalyzer.instance.SetRmsIndex(analyzeTrack.OutData);
            if (Menu.instance)
            {
                Menu.instance.LoadingAnimation.SetActive(false);
            }
        }

        /// <summary>
        /// Serves NextTrack in later scenes: too large, too long or undecodable files lead to
        /// another random pick instead of a message, while names with % or # just end the load.
        /// </summary>
        IEnumerator LoadTrackLevel(string path)
        {


            Resources.UnloadUnusedAssets();


            if (path.Contains("%") || path.Contains("#"))
            {
                yield break;
            }

            var fileInfo = new FileInfo(path);
            // Same whole-mebibyte size limit as LoadTrack.
            if (fileInfo.Length / 1024 / 1024 > 25)
            {
                NextTrack();
                yield break;
            }

            WWW www = new WWW("file://" + path);
            // Unlike LoadTrack, the clip is decoded as MPEG, and there is no minimum length check.
            AudioClip audio = www.GetAudioClip(false, false, AudioType.MPEG);
            while (audio.loadState != AudioDataLoadState.Loaded && audio.loadState != AudioDataLoadState.Failed)
                yield return www;
            www.Dispose();
            // A file that fails to decode is skipped like a too long one.
            if (audio.length > 480 || audio.loadState == AudioDataLoadState.Failed)
            {
                NextTrack();
                yield break;
            }


            int length = 100000;
            float[] samples = new float[length];
            audio.GetData(samples, 0);
            var analyzeTrack = new Job(samples, length);
            analyzeTrack.Start();
            var track = path.Split(Path.DirectorySeparatorChar).Last().Replace(".mp3", "");
            FFTAnalyzer.instance.ClearTrackName = track;
            FFTAnalyzer.instance.TrackName = track;
            FFTAnalyzer.instance.AudioSource.clip = audio;

            FFTAnalyzer.instance.AudioSource.time = 0;
            FFTAnalyzer.instance.AudioSource.Play();

            FFTAnalyzer.instance._canLoad = true;

            if (SongBar.instance)
            {
                SongBar.instance.Initialize();
            }
            yield return analyzeTrack.WaitFor();
            FFTAnalyzer.instance.SetRmsIndex(analyzeTrack.OutData);
        }

        /// <summary>
        /// If the folder already exists nothing happens, not even navigation; otherwise it is
        /// created and opened.
        /// </summary>
        public void CreateMusicFolderBrowserCall()
        {
            var path = Path.DirectorySeparatorChar.ToString() + "sdcard" + Path.DirectorySeparatorChar.ToString() + "Music";

            if (Directory.Exists(path))
                return;
            Directory.CreateDirectory(path);
            Browser.SetDirectory(path);
        }

        /// <summary>
        /// Requires Menu.instance to have a child named FileBrowser.
        /// </summary>
        public void Close()
        {
            Menu.instance.transform.Find("FileBrowser").gameObject.SetActive(false);
            IsOpen = false;
        }

        public void NextTrack()
        {
            // Uses the overload that neither rebuilds the list nor raises the directory event, so
            // it works with the browser Start builds without UI references.
            Browser.SetDirectory(PlayerPrefs.GetString("lastSongDirectory"), "");
            // The count rises even when the folder holds no mp3 and nothing gets loaded.
            if (GameManager.instance)
            {
                GameManager.instance.TracksPlayed++;
            }
            var files = Browser.CurrentDirectory.GetFiles("*.mp3");
            if (files.Length > 0)
            {
                GetTrackLevel(files[UnityEngine.Random.Range(0, files.Length)].FullName);
            }
        }

        IEnumerator PlayFFTSource()
        {
            var source = FFTAnalyzer.instance.AudioSource;
            source.volume = 0;
            source.Play();
            // Raises volume from 0 by 0.05 every 0.15 s, about 20 steps or roughly 3 s to full,
            // reusing one WaitForSeconds for every step.
            var wait = new WaitForSeconds(0.15f);
            while(source.volume < 1)
            {
                source.volume += 0.05f;
                yield return wait;
            }
        }
    }
}
