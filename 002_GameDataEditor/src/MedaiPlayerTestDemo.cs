/*
 * Drives a test screen for video playback. It scans a folder for files whose extension is in
 * videoFormats, shows their names on a fixed set of buttons, and on a click passes the full path
 * to PromotVideoPlayer to load. The Unity VideoPlayer scrMedia is controlled directly for play,
 * pause, stop, looping, speed and mute, and every frame its state is written into text fields.
 * Button i maps to videoFiles[i], so the order of the buttons list decides which file each button
 * plays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Video;
using PromotSystem;

public class MedaiPlayerTestDemo : MonoBehaviour
{
    public List<string> videoFormats = new List<string>() { "mp4" };
    /// <summary>
    /// This default is replaced in Start, which scans the caches directory instead.
    /// </summary>
    public string videoFolder = @"/storage/emulated/0/DCIM/Camera/Video";
    public List<string> videoFiles = new List<string>();
    public List<Button> buttons = new List<Button>();

    public float currentSpeed = 1;
    /// <summary>
    /// NextSpeed cycles through these values in order.
    /// </summary>
    public List<float> speedList = new List<float>() { 0.5f,1,2,4 };
    public string currentVideoName = @"EasyMovieTexture.mp4";
    public InputField folderInputField;
    public Text infoText;
    public Toggle videoSoundMute;
    public Button prefab;
    public InputField videoFileInputField;
    public PromotVideoPlayer videoPlayer;
    public VideoPlayer scrMedia;

    public Text stateInfoText;

    /// <summary>
    /// Only stores the edited folder; no rescan happens until ScanVideoFile is called.
    /// </summary>
    public void FoldEndEditor(string text)
    {
        this.videoFolder = text;
    }

    public void ChangeMuteState(bool flag)
    {
        Debug.LogError("ChangeMuteState"+flag+" -> "+Time.realtimeSinceStartup);
        PromotVideoPlayer.SetMute(scrMedia, flag);
        FreshAudioSourceState();
    }

    void FreshAudioSourceState()
    {
        if (infoText != null)
        {
            string str = "";
           
            str = str + " -> mute :" + PromotVideoPlayer.GetMute(scrMedia).ToString();
            infoText.text = str;
        }
    }

    public void ScanVideoFile( string folder)
    {
        folderInputField.text = videoFolder;

        this.videoFolder = folder;
        ScanVideoFile();

        folderInputField.text = videoFolder;
    }
    public void ScanVideoFile()
    {
        // A trailing slash is trimmed so the Substring below strips exactly the folder plus one
        // separator.
        if (videoFolder.EndsWith("/"))
        {
            //视频地址处理
            videoFolder = videoFolder.Substring(0, videoFolder.Length - 1);
        }
      
        // The list is cleared even when the folder is missing, so every button then shows "Null".
        videoFiles.Clear();
        if (Directory.Exists(videoFolder))
        {
            string[]  files = Directory.GetFiles(videoFolder);
          
            for (int i = 0; i < files.Length; i++)
            {
               
                int lastPointIndex = files[i].LastIndexOf(".");
                // Compares the text after the last dot in lowercase, so "clip.MP4" matches "mp4".
                // Entries in videoFormats must therefore be lowercase.
                if(lastPointIndex != -1 && videoFormats.Contains(files[i].Substring(lastPointIndex+1).ToLower()) )
                {
                    // Stores names relative to the folder. Example: folder "/a/b" and file
                    // "/a/b/x.mp4" give "x.mp4", which OnPlayVideoButtonClick later joins back
                    // with "/".
                    videoFiles.Add(files[i].Substring(videoFolder.Length+1));
                }
            }
        }

        Debug.LogError("ScanVideoFile: "+videoFiles.Count + " in Folder"+ videoFolder+"->"+Time.realtimeSinceStartup);
       
        FreshButtonText();
    }

    public void AddButtonsLister()
    {
       
        for (int i = 0; i < buttons.Count; i++)
        {
            Button currButton = buttons[i];
            // currButton is a fresh variable on each pass, so each delegate passes its own button
            // rather than the last one.
            currButton.onClick.AddListener(delegate  { OnPlayVideoButtonClick(currButton); });
            Text text = currButton.GetComponentInChildren<Text>();
            if (text !=null)
            {
                // These index labels are temporary, because Start's scan calls FreshButtonText,
                // which overwrites them.
                text.text = i.ToString();
            }
        }

    }

    public void FreshButtonText()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            Text text = buttons[i].GetComponentInChildren<Text>();

            if (text != null)
            {
                if (i < videoFiles.Count)
                {
                    text.text =  videoFiles[i];
                }
                else
                {
                    text.text = "Null";
                }
            }
        }
    }

    public void OnPlayVideoButtonClick(Button evt  )
    {
        // An unknown button or one beyond the scanned file count is ignored.
        int tempIndex = buttons.IndexOf(evt);
        
        if(tempIndex>=0 && tempIndex < videoFiles.Count)
        {
            LoadVideo(  videoFolder+"/"+ videoFiles[tempIndex]);
        }
    }

    public void FileEndEditor(string text)
    {
        this.currentVideoName = text;
    }

    public void ToggleInverseLoop()
    {
        scrMedia.isLooping = !scrMedia.isLooping;
    }

    public void FreshStateInfo()
    {
        if(stateInfoText == null)
        {
            return;
        }
        string str = "";
        str = str + " ->loop " + scrMedia.isLooping.ToString();
        str = str + " ->Szie :(" + +scrMedia.width+" , "+  scrMedia.height+")";

        // The texture is checked so the text can still be built when scrMedia has no texture.
        str = str + " -> texture size " + (scrMedia.texture!=null ? scrMedia.texture.width.ToString()+"."+ scrMedia.texture.height : " null");
        str = str + " ->Speed :" + currentSpeed;

        str = str + " ->Duration :(" + +scrMedia.frame + " / " + scrMedia.frameCount + ")";

        str = str+" \n->State :-> isPlaying "+scrMedia.isPlaying+ "-> isPaused "+ scrMedia.isPaused+ "-> isPrepared "+scrMedia.isPrepared;

        stateInfoText.text = str;
    }

   

    public void ChangeToStreamFolder()
    {
        ScanVideoFile(Application.streamingAssetsPath); ;
    }
    public void ChangeToCacheDir()
    {
        ScanVideoFile(LogApplicationPath.CachesDir);
    }

    void Start()
    {
        AddButtonsLister();
        ChangeToCacheDir();

        // OnEnd is empty, so reaching the end of a video currently triggers nothing.
        scrMedia.loopPointReached += OnEnd;

        folderInputField.text = videoFolder;
        folderInputField.onEndEdit.AddListener(FoldEndEditor);
        videoFileInputField.text = currentVideoName;
        videoFileInputField.onEndEdit.AddListener(FileEndEditor);
        if (videoSoundMute !=null)
        {
            if (scrMedia != null)
            {
                videoSoundMute.isOn = PromotVideoPlayer.GetMute(scrMedia);
            }
            videoSoundMute.onValueChanged.AddListener(ChangeMuteState);
        }
    }

    void Update()
    {
        // Runs every frame and reads scrMedia, so scrMedia must be assigned in the inspector.
        FreshStateInfo();
        FreshAudioSourceState();
    }

    public void NextSpeed()
    {
        if (speedList.Count == 0)
        {
            return;
        }

        // Advances to the next list entry, wrapping around, and falls back to the first entry when
        // the current speed is not in the list. With {0.5,1,2,4} and speed 2 at index 2, 2+5=7 and
        // 7%4=3 selects 4. At speed 4, 3+5=8 and 8%4=0 wraps to 0.5. An unlisted speed gives
        // -1+5=4 and 4%4=0, so it selects 0.5.
        int tempIndex = speedList.IndexOf(currentSpeed);
        tempIndex += speedList.Count + 1;
        SetSpeed(speedList[tempIndex % speedList.Count]);
    }

    public void NormalSpeed()
    {
        SetSpeed(1);
    }

    void SetSpeed(float speed)
    {
        currentSpeed = speed;
        scrMedia.playbackSpeed = currentSpeed;
    }

    /// <summary>
    /// Stores the path and mirrors it in the input field before loading, so the field always shows
    /// the last requested file.
    /// </summary>
    public void LoadVideo(string videoName)
    {
        currentVideoName = videoName;
        videoFileInputField.text = currentVideoName;
        LoadVideo();
    }

    public void LoadVideo()
    {
  
        Debug.Log("LoadVideo:" + currentVideoName + " -> " + Time.realtimeSinceStartup);
        videoPlayer.SetVideoFilePath(currentVideoName);
    }

    public void UnLoad()
    {
        scrMedia.Stop();
    }

    public void Play()
    {
        // When paused, Stop resets playback to the start, so Play restarts the video instead of
        // resuming it.
        if(!scrMedia.isPlaying && scrMedia.isPaused)
        {
            scrMedia.Stop();
        }

        scrMedia.Play();
    }

    public void Pause()
    {
        scrMedia.Pause();
    }

    public void Stop()
    {
        
        scrMedia.Stop();
    }


    private void OnEnd(UnityEngine.Video.VideoPlayer source)
    {
    }
}
