/*
 * Drives the startup patch flow and supplies bundle-name helpers for the other resource managers.
 * LoadAssetsFromPatchServer downloads the server patch list and reads the locally saved list. It
 * compares entries by path and CRC to pick the zip files for this build target that must be
 * fetched, and asks the player to confirm when any are due. The confirmation starts
 * BeginDownloadPatchFilesCoroutine, and the main coroutine polls
 * IsBeginDownloadPatchFilesTerminated until that finishes. It then unzips the zips in
 * persistentDataPath, deletes local files that are not patch targets, rewrites the local list and
 * sets LoadPatchDone, which the texture loaders wait on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Inn.Network.API.Definitions.PatchInfo;
using System.Linq;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Patches larger than this many megabytes (PatchSize divided by 1048576) start the title
    /// panel's loading scene during the download and later reveal its skip button.
    /// </summary>
    private const double patchSizeLimitForIntroSceneInMB = 10.0;

    public AtlasLoader AtlasLoader { get; private set; }

    public MainTitlePanel TitlePanel;

    public UIAtlas TitleAtlas;
    public UITexture TitleScreenTexture;

    private bool introSceneActivated;

    /// <summary>
    /// Static and shared with the other resource managers; when false, they skip bundle loading and
    /// pass back null or leave their containers untouched.
    /// </summary>
    public static bool LoadThroughAssetBundle = true;
    /// <summary>
    /// Filled by GenPatchTargetsAndCalculatePatchSize with only the server zip entries for this
    /// build target, keyed by path; it decides what is downloaded, which local files survive and
    /// what the saved list contains.
    /// </summary>
    Dictionary<string, PatchInfo> PatchTargets = new Dictionary<string, PatchInfo>();

    /// <summary>
    /// The first line of the server patch list; written as the header line of the local patch list
    /// file.
    /// </summary>
    string ServerPatchVersion = "";
    /// <summary>
    /// The sum in bytes of FileSize for the entries that need downloading; also the denominator of
    /// the download progress bar.
    /// </summary>
    long PatchSize = 0;

    /// <summary>
    /// IsAppleReview takes precedence over OldPatchDownload; when neither flag is set, the stage
    /// path is used.
    /// </summary>
    private string FtpPath
    {
        get
        {
            if (GameInstance.Instance.IsAppleReview)
            {
                return "https://patch-cdn.example/QA/";
            }

            // apple stage patch server는 cdn으로 운영하기로해서 변경되었습니다
            if (GameInstance.Instance.OldPatchDownload)
            {
                return "https://patch-cdn.example//STAGE_OLD/";
            }

            return "https://patch-cdn.example//STAGE/";
        }
    }

    /// <summary>
    /// Used both as the file requested from the server and as the local file name under
    /// persistentDataPath, so each server variant keeps its own local history.
    /// </summary>
    private string PatchFileName
    {
        get
        {
            if (GameInstance.Instance.IsAppleReview)
            {
                return "patchlist_client_qa.txt";
            }

            return "patchlist_client_stage.txt";
        }
    }

    public UIProgressBar PatchLoadingBar;
    public UILabel LoadingProgressValue;
    /// <summary>
    /// Bytes of the files already fully downloaded in this run; added to the in-flight count so the
    /// bar spans all files.
    /// </summary>
    private long downloadedSize;
    /// <summary>
    /// The total shown in the decompression progress: zips already on disk plus the server entries
    /// that need downloading.
    /// </summary>
    private int totalZipFiles;
    /// <summary>
    /// Starts from the zips already on disk, goes up for each downloaded zip and down for each
    /// unzipped file; IsThereZipFileRemained reads it.
    /// </summary>
    private int remainZipFiles;
    private int currentUnzippedFiles;
    /// <summary>
    /// Set when a background unzip starts and cleared when it ends, so the unzip loop starts at
    /// most one worker at a time.
    /// </summary>
    private bool isUnzipping;

    // 폰은 csharp의 thread pool을 사용할 수 없기 때문에, thread 관리를 할 필요없이 code story를 이해할 수 있게 코딩하기 위한 정책변수
    bool IsBeginDownloadPatchFilesTerminated = false;

    void Awake()
    {
        // Created in Awake, so the AtlasLoader property is null until this component has awoken.
        AtlasLoader = new AtlasLoader();
        totalZipFiles = 0;
        currentUnzippedFiles = 0;
    }

    /// <summary>
    /// Set false at the start of the patch flow and true only in FinalizePatchProcess; the texture
    /// managers poll it before loading bundles.
    /// </summary>
    public bool LoadPatchDone { get; set; }
    public System.Collections.IEnumerator LoadAssetsFromPatchServer()
    {
        HideProgressStatus();
        LoadPatchDone = false;

        // 서버패치 파일 목록을 가져옴
        List<string> patchStringsInServer = new List<string>();
        List<string> patchStringsInLocal = new List<string>();

        yield return StartCoroutine(LoadServerPatchList(patchStringsInServer));
        // Throws if the list is empty, which is also what a failed list download leaves behind.
        SetServerPatchVersion(patchStringsInServer);

        // A missing local file leaves this list empty, so every server zip counts as needing
        // download.
        LoadClientPatchHistroy(patchStringsInLocal);

        PatchSize = 0;
        Dictionary<string, PatchInfo> infoMapInServer = ParsePatchInfoString(patchStringsInServer);
        Dictionary<string, PatchInfo> infoMapInLocal = ParsePatchInfoString(patchStringsInLocal);

        // Must run after PatchSize is zeroed, since it adds to PatchSize.
        GenPatchTargetsAndCalculatePatchSize(infoMapInServer, infoMapInLocal);

        // 압축파일 갯수 세기
        string path = Application.persistentDataPath + "/";
        // Zips already on disk are counted, so leftover ones are unzipped and included in the
        // progress total.
        remainZipFiles = System.IO.Directory.GetFiles(path, "*.zip").Length;
        // Example: 2 zips on disk and 3 targets needing download give a totalZipFiles of 5.
        totalZipFiles = PatchTargets.Values.Where(x => x.NeedDownload == true).Count() + remainZipFiles;

        if (PatchSize > 0)
        {
            IsBeginDownloadPatchFilesTerminated = false;
            // Example: a PatchSize of 15728640 bytes prints as "15.00MB".
            string sizeMsg = string.Format("{0:F2}MB", (PatchSize / 1024f / 1024f));
            string patchMsg = string.Format(ConstString.PatchStartConfirmMsg, sizeMsg);
            // The download begins only when the player presses confirm; until then the loop below
            // keeps yielding one frame per check.
            UiWinSimpleNotification.CreateA1(ConstString.PatchStartTitle, patchMsg, ConstString.Confirm, BeginDownloadPatchFiles);
        }
        else
        {
            IsBeginDownloadPatchFilesTerminated = true;
        }

        while (IsBeginDownloadPatchFilesTerminated == false)
        {
            yield return 0;
        }

        // Runs whether or not anything was downloaded, so zips left on disk are extracted on every
        // run.
        yield return StartCoroutine(UnzipPatchFilesAtDownloadedAssetPathIfExist());
        // Uses the local map read before the download; local entries absent from PatchTargets have
        // their files deleted, then the list file is rewritten from PatchTargets.
        CleanStalePatchData(infoMapInLocal);

        FinalizePatchProcess();
    }

    private void BeginDownloadPatchFiles()
    {
        StartCoroutine(BeginDownloadPatchFilesCoroutine());
    }

    private System.Collections.IEnumerator LoadServerPatchList(List<string> lines)
    {
        string path = FtpPath + PatchFileName;
        // The using block disposes the request after the response has been read; lines are
        // appended only on success.
        using (BestHTTP.HTTPRequest httpRequest = new BestHTTP.HTTPRequest(new System.Uri(path)))
        {
            ShowProgressStatus();
            {
                // 다운로드 바 업데이트
                string progressText = "Downloading patchlist...";
                SetProgressByText(progressText);
            }

            httpRequest.IsKeepAlive = true;
            httpRequest.MethodType = BestHTTP.HTTPMethods.Get;
            // With caching disabled, the list is fetched from the server each time.
            httpRequest.DisableCache = true;
            httpRequest.Send();
            yield return StartCoroutine(httpRequest);
            {
                SetProgress(0, 1);
                HideProgressStatus();
            }
            BestHTTP.HTTPResponse response = httpRequest.Response;
            // Transport failures and a non-success HTTP status both show an error and request
            // termination, leaving lines empty; any other state also leaves lines empty.
            switch (httpRequest.State)
            {
                case BestHTTP.HTTPRequestStates.Error:
                case BestHTTP.HTTPRequestStates.Aborted:
                case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
                case BestHTTP.HTTPRequestStates.TimedOut:
                {
                    DebugLath.LogWarning("Cannot Load Patch File : " + path);
                    UiWinErrorNotification.Create("Error:" + httpRequest.State.ToString(), "Download PatchList Failed, Please Restart the game");
                    GameInstance.TerminateApplication();
                }
                    break;
                case BestHTTP.HTTPRequestStates.Finished:
                {
                    if (!response.IsSuccess)
                    {
                        DebugLath.LogWarning("Cannot Load Patch File : " + path);
                        UiWinErrorNotification.Create("Error:" + response.StatusCode.ToString(), "Download PatchList Failed, Please Restart the game");
                        GameInstance.TerminateApplication();
                    }
                    else
                    {
                        // Split on '\n' only; the first element becomes ServerPatchVersion, and
                        // lines for which CreatePatchInfoFromString returns null are dropped by
                        // ParsePatchInfoString.
                        lines.AddRange(response.DataAsText.Split('\n'));
                    }
                }
                    break;
            }
        }

        DebugLath.Log("Download Terminated");
    }

    private void LoadClientPatchHistroy(List<string> lines)
    {
        string filePath = Application.persistentDataPath + "/" + PatchFileName;
        if (!System.IO.File.Exists(filePath))
        {
            return;
        }

        // Read line by line as UTF-8; the version header line is included and left to the parser.
        using (System.IO.StreamReader sr = new System.IO.StreamReader(filePath, Encoding.UTF8))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                lines.Add(line);
            }
        }
    }

    private void SetServerPatchVersion(List<string> serverLines)
    {
        if (serverLines.Count <= 0)
        {
            throw new System.Exception("No Version Number in server patch list");
        }

        // Only the first line is taken as the version; it is not compared with the local header
        // here.
        ServerPatchVersion = serverLines[0];
    }

    private Dictionary<string, PatchInfo> ParsePatchInfoString(List<string> lines)
    {
        Dictionary<string, PatchInfo> result = new Dictionary<string, PatchInfo>();
        foreach (var line in lines)
        {
            PatchInfo data = PatchInfo.CreatePatchInfoFromString(line);
            if (data == null)
            {
                continue;
            }

            // When a path repeats, the last entry wins.
            result[data.Path] = data;
        }

        return result;
    }

    /// <summary>
    /// 앱이 설치된 기기에 patch 리스트 파일을 초기화한다
    /// </summary>
    private void InitLocalPatchListFile()
    {
        string clientPatchListPath = Application.persistentDataPath + "/" + PatchFileName;
        // Overwrites any existing list, leaving only the server version line; SaveLocalPatchList
        // appends the entries after it.
        File.WriteAllText(clientPatchListPath, ServerPatchVersion + "\r\n");
    }

    private void SaveLocalPatchList(PatchInfo info)
    {
        string clientPatchListPath = Application.persistentDataPath + "/" + PatchFileName;
        // Opens in append mode and writes one line per entry, so InitLocalPatchListFile must run
        // first to drop stale entries.
        using (StreamWriter w = new StreamWriter(clientPatchListPath, true))
        {
            string patchInfoString = PatchInfo.CreatePatchInfoString(info);
            w.WriteLine(patchInfoString);
        }
    }

    private void GenPatchTargetsAndCalculatePatchSize(Dictionary<string, PatchInfo> serverFiles,
        Dictionary<string, PatchInfo> localFiles)
    {
        foreach (var serverFile in serverFiles)
        {
            // Entries for other build targets and non-zip paths are skipped and never enter
            // PatchTargets.
            if (serverFile.Value.BuildTarget != GameInstance.Instance.buildTargetName)
            {
                continue;
            }

            if (!serverFile.Key.EndsWith(".zip", StringComparison.Ordinal))
            {
                continue;
            }

            // A zip is fetched when it has no local entry or its CRC differs; matching entries
            // still become targets, with NeedDownload false, so they stay listed and are kept on
            // disk.
            if (!localFiles.ContainsKey(serverFile.Key) ||
                localFiles[serverFile.Key].Crc != serverFile.Value.Crc)
            {
                serverFile.Value.NeedDownload = true;
                PatchSize += serverFile.Value.FileSize;
            }
            else
            {
                serverFile.Value.NeedDownload = false;
            }

            PatchTargets[serverFile.Key] = serverFile.Value;
        }
    }

    private void CleanStalePatchData(Dictionary<string, PatchInfo> localFiles)
    {
        RemoveFilesNotInServerPatchList(localFiles);
        UpdateLocalPatchList();
    }

    private void RemoveFilesNotInServerPatchList(Dictionary<string, PatchInfo> localFiles)
    {
        // Any local entry that is not a target, including non-zip or other-target entries, has its
        // file deleted by bare file name from persistentDataPath.
        var filePathsToRemove = localFiles.Where(x => !PatchTargets.ContainsKey(x.Key)).Select(x => x.Key).ToList();
        for (int i = 0; i < filePathsToRemove.Count; ++i)
        {
            RemoveFile(filePathsToRemove[i]);
        }
    }

    private void UpdateLocalPatchList()
    {
        // Rewrites the list from scratch, so afterwards it holds the server version followed by
        // exactly the current targets.
        InitLocalPatchListFile();
        foreach (var item in PatchTargets)
        {
            SaveLocalPatchList(item.Value);
        }
    }

    public void ShowProgressStatus()
    {
        PatchLoadingBar.gameObject.SetActive(true);
    }

    public void HideProgressStatus()
    {
        PatchLoadingBar.gameObject.SetActive(false);
    }

    private void SetProgress(float cur, float max)
    {
        // Capped at 1, and at exactly 1 the label switches to the unzip count. Example: a cur of
        // 5242880 against a max of 10485760 gives 0.5 and "[50.0% Download Done]".
        float progress = cur / max;
        if (progress > 1)
        {
            progress = 1;
        }

        PatchLoadingBar.value = progress;
        LoadingProgressValue.text = string.Format("[{0:f1}% Download Done]", progress * 100);
        if (progress == 1.0f)
        {
            ShowUnzipProgress();
        }
    }

    private void SetProgressByText(string text)
    {
        PatchLoadingBar.value = 0.0f;
        LoadingProgressValue.text = text;
    }

    private System.Collections.IEnumerator BeginDownloadPatchFilesCoroutine()
    {
        // Example: 15728640 bytes is 15.0 MB, above the 10 MB limit, so the loading scene starts.
        double patchSizeInMB = PatchSize / (1024.0 * 1024.0);
        if (patchSizeLimitForIntroSceneInMB < patchSizeInMB)
        {
            TitlePanel.LoadingScene.StartLoadingScene();
            introSceneActivated = true;
        }

        ShowProgressStatus();
        // Starts the list over before downloading, and each target is appended as it is processed,
        // so an interrupted run leaves only the entries already handled.
        InitLocalPatchListFile();

        // 구버전에서 그냥 다운로드해서 덮어씌우기식
        foreach (var map in PatchTargets)
        {
            if (map.Value.NeedDownload)
            {
                string path = FtpPath + map.Value.FileNameInServer;
                BestHTTP.HTTPRequest currentRequest = null;
                // Retries the same file until it finishes with a success response; each failure
                // waits for the player to press Retry, and there is no attempt limit.
                while (true)
                {
                    currentRequest = new BestHTTP.HTTPRequest(new System.Uri(path), BestHTTP.HTTPMethods.Get, true, true);
                    ShowProgressStatus();

                    // TimeSpan(10, 0, 0) is ten hours.
                    currentRequest.Timeout = new TimeSpan(10, 0, 0);
                    // OnDownloadProgress adds this file's received bytes to downloadedSize to
                    // drive the bar.
                    currentRequest.OnProgress = OnDownloadProgress;
                    currentRequest.Send();

                    yield return StartCoroutine(currentRequest);
                    if (currentRequest.State == BestHTTP.HTTPRequestStates.Finished && currentRequest.Response.IsSuccess)
                    {
                        break;
                    }
                    else
                    {
                        string titleString = "Data Transfer Error : " + currentRequest.State.ToString();
                        string errorString = string.Format("Failed to get a data file ({0})\n\rRetry to transfer.", map.Value.Path);
                        if (currentRequest.Exception != null)
                        {
                            errorString += "\n\r" + currentRequest.Exception.ToString();
                        }

                        bool isOkPressed = false;

                        UiWinSimpleNotification.CreateA1(titleString, errorString, "Retry", () =>
                        {
                            isOkPressed = true;
                        });

                        while (isOkPressed == false)
                        {
                            yield return 0;
                        }
                    }
                }

                // ios에서 crash가 나는 문제로 인해서 바이너리 읽기 용도를 상향
                byte[] data = currentRequest.Response.Data;

                // Counted only after success, so the next file's progress starts from the full
                // size of all completed files.
                downloadedSize += map.Value.FileSize;
                // Saved under its bare file name in persistentDataPath, dropping any folders in
                // the key.
                WriteToFile(map.Key, data);

                // Every target is already a .zip path, so each downloaded file counts toward
                // remainZipFiles.
                if (map.Value.Path.Contains(".zip"))
                {
                    remainZipFiles++;
                }
            }

            // Also appended for targets that were not downloaded, so unchanged entries stay in the
            // list.
            SaveLocalPatchList(map.Value);
        }

        // Releases the wait loop in LoadAssetsFromPatchServer.
        IsBeginDownloadPatchFilesTerminated = true;
    }

    public bool IsThereZipFileRemained
    {
        get
        {
            if (remainZipFiles > 0)
            {
                return true;
            }

            return false;
        }
    }

    public System.Collections.IEnumerator UnzipPatchFilesAtDownloadedAssetPathIfExist()
    {
        string basePath = Application.persistentDataPath + "/";
        // The zips are listed once at the start, and the loop walks this snapshot.
        var fileNames = System.IO.Directory.GetFiles(basePath, "*.zip");
        ShowProgressStatus();
        int curFileIndex = 0;
        // Polls every 0.1 seconds; a new worker starts only after the previous one has cleared
        // isUnzipping and advanced curFileIndex.
        while (curFileIndex < fileNames.Length)
        {
            if (isUnzipping == false)
            {
                var fileName = fileNames[curFileIndex];
                var utf8 = System.Text.Encoding.UTF8;
                // Round-trips the file name and base path through UTF-8 before passing them to the
                // unzip call.
                var utf8Name = utf8.GetString(utf8.GetBytes(fileName));
                var utf8Path = utf8.GetString(utf8.GetBytes(basePath));
                isUnzipping = true;

                FileInfo fileInfo = new FileInfo(fileName);
                ShowUnzipProgress(curFileIndex, fileNames.Length, fileInfo.Name);

                // Extraction runs on a BackgroundWorker, so the coroutine keeps yielding frames
                // during decompression.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += delegate(object o, DoWorkEventArgs a)
                {
                    try
                    {
                        UnzipFile(utf8Path, utf8Name);
                    }
                    catch (Exception e)
                    {
                        // A file that fails is logged and skipped; the index still advances, so
                        // the loop still ends.
                        DebugLath.LogWarning("[UNZIP PATCH] FAILED : " + utf8Name + " " + e.ToString());
                    }
                    finally
                    {
                        curFileIndex++;
                        isUnzipping = false;
                    }
                };
                worker.RunWorkerAsync();
            }

            yield return new WaitForSeconds(0.1f);
        }

        yield return 0;
    }

    private void UnzipFile(string utf8Path, string utf8Name)
    {
        // zip 압축이 풀림
        DebugLath.Log("[UNZIP PATCH] START : " + utf8Name);
        // Extracts into the base path, then deletes the zip so a later run does not extract it
        // again.
        LathGames.FileCompression.Net35.ZipUtil.LathZipUtil.Unzip(utf8Path, utf8Name);
        // 압축 풀고 난 zip파일 삭제
        File.Delete(utf8Name);
        DebugLath.Log("[UNZIP PATCH] DONE : " + utf8Name);
        currentUnzippedFiles++;
        remainZipFiles--;
        isUnzipping = false;
    }

    private void OnDownloadProgress(BestHTTP.HTTPRequest request, int downloaded, int length)
    {
        // Example: 1048576 bytes received of the current file, with 4194304 already done, gives
        // 5242880 over PatchSize.
        SetProgress(downloaded + downloadedSize, PatchSize);
    }

    private void ShowUnzipProgress()
    {
        LoadingProgressValue.text = string.Format("[Decompressing Patch Files {0}/{1}]", currentUnzippedFiles, totalZipFiles);
        // Example: 3 of 5 files sets the bar to 0.6.
        PatchLoadingBar.value = (float)currentUnzippedFiles / (float)totalZipFiles;
    }

    private void ShowUnzipProgress(int currentUnzippedFiles, int totalZipFiles, string fileName)
    {
        LoadingProgressValue.text = string.Format("[Decompressing ({0}/{1}) : {2}]", currentUnzippedFiles, totalZipFiles, fileName);
        PatchLoadingBar.value = (float)currentUnzippedFiles / (float)totalZipFiles;
    }

    private void FinalizePatchProcess()
    {
        HideProgressStatus();

        // The skip button appears only when the loading scene was started for a large patch.
        if (introSceneActivated)
        {
            TitlePanel.SkipButton.SetActive(true);
        }

        LoadPatchDone = true;
    }

    private void WriteToFile(string fullPath, byte[] data)
    {
        // Splits on both separators and keeps the last segment, so "a/b\c.zip" is written as
        // persistentDataPath/c.zip.
        string[] vPath = fullPath.Split('/', '\\');
        string filepath = Application.persistentDataPath + "/" + vPath[vPath.Length - 1];
        File.WriteAllBytes(filepath, data);
    }

    private void RemoveFile(string fullPath)
    {
        string[] vPath = fullPath.Split('/', '\\');
        string filepath = Application.persistentDataPath + "/" + vPath[vPath.Length - 1];
        File.Delete(filepath);
    }

    public void DestroyTitlePanelObject()
    {
        // DestroyImmediate removes both objects at once rather than at the end of the frame.
        DestroyImmediate(TitlePanel.gameObject);
        DestroyImmediate(PatchLoadingBar.gameObject);
        TitlePanel = null;
    }

    /// <summary>
    /// Example: "Hero" gives "prefab.hero.unity3d"; effect prefabs use the same prefix, so a prefab
    /// and an effect with the same name map to the same bundle.
    /// </summary>
    public static string GetPrefabAssetName(string prefabName)
    {
        return "prefab." + prefabName.ToLower() + ".unity3d";
    }

    public static string GetAudioClipAssetName(string matName)
    {
        return "audioclip." + matName.ToLower() + ".unity3d";
    }

    public static string GetMaterialAssetName(string matName)
    {
        return "material." + matName.ToLower() + ".unity3d";
    }

    public static string GetAnimationAssetName(string actorName)
    {
        return "animation." + actorName.ToLower() + ".unity3d";
    }

    public static string GetTextureAssetName(string textureName)
    {
        return "texture." + textureName.ToLower() + ".unity3d";
    }

    public static string GetFaceIconTextureAssetName(string textureName)
    {
        return "faceicon_texture." + textureName.ToLower() + ".unity3d";
    }

    public static string GetSkillIconTextureAssetName(string textureName)
    {
        return "skillicon_texture." + textureName.ToLower() + ".unity3d";
    }

    public static string GetItemIconTextureAssetName(string textureName)
    {
        return "itemicon_texture." + textureName.ToLower() + ".unity3d";
    }

    public static string GetEffectPrefabAssetName(string effectName)
    {
        return "prefab." + effectName.ToLower() + ".unity3d";
    }

    public static string GetTextAssetName(string filename)
    {
        // Unlike the other helpers, this one does not lowercase the name.
        return "text." + filename + ".unity3d";
    }
}
