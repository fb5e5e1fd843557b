/*
 * Keeps files in a local folder in step with a server manifest. Both manifests share one format: a
 * version line, then entry lines of the form name,version[,folder], then an optional %% line
 * followed by release notes. FetchManifest and LoadLocalManifest fill serverEntries and
 * localEntries, and SelectFileVersion and IsUpdateNeeded decide what is newer. ApplyUpdates
 * downloads each needed file as a .gz from the stored server URL and unpacks it, and SaveSelection
 * writes the local manifest back.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Text;

internal sealed class RegistryHelper
{
    private string serverVersion;
    private string localVersion;
    /// <summary>
    /// These hold raw entry lines in manifest order. Neither loader clears its list, so loading
    /// twice on one instance appends duplicates.
    /// </summary>
    private List<string> serverEntries;
    private List<string> localEntries;
    public List<string> FileNames;
    public string ReleaseNotes;
    /// <summary>
    /// FetchManifest sets this with a trailing slash. DownloadArchive prefixes every relative path
    /// with it, so a fetch must come first.
    /// </summary>
    private string serverUrl;
    private string dataFileName = "data.txt";
    /// <summary>
    /// This is the lower bound for server and entry versions, compared through
    /// Utilities.VersionNumber. ApplyUpdates never downloads entries below it.
    /// </summary>
    public string MinVersion = "Ver0.8.10";
    /// <summary>
    /// SelectFileVersion picks this version and SaveSelection consumes it; SaveSelection refuses to
    /// write while it is empty.
    /// </summary>
    public string SelectedVersion = string.Empty;

    public RegistryHelper()
    {
        serverEntries = new List<string>();
        localEntries = new List<string>();
        FileNames = new List<string>();
        serverVersion = string.Empty;
        localVersion = string.Empty;
    }

    public static string PrimaryHost = "http://www.update-host.example/files/";
    public static string BackupHost = "http://img.bookshelf.example/users/member01?type=picture_url";
    public static string ArchivePath = "http://blog.diary-host.example/entry01";
    public static string FallbackHost = "http://www.update-host.example/files/updatedata.txt";

    /// <summary>
    /// URLへのリクエストを作成できるかどうか確認する
    /// </summary>
    /// <param name="Path">URLが入っている文字列</param>
    /// <returns>
    /// 成功したらTrue
    /// 失敗したらFalseを返す
    /// </returns>
    public bool CanConnect(string Path)
    {
        // Only builds the request object and does no network I/O. False means the URL is malformed
        // or not http(s), because the cast fails; it does not mean the host is unreachable.
        try
        {
            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(Path);
            wr.UserAgent = "S785372667AableTalker";
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// サーバーのデータファイルを取得する
    /// </summary>
    /// <param name="TargetUrl">サーバーのURLが入っている文字列</param>
    /// <returns>
    /// 成功したらTrue
    /// 失敗したらFalseを返す
    /// </returns>
    public bool FetchManifest(string TargetUrl)
    {
        string ResultLine;
        bool Flag = false;

        // Example: a base ending in files becomes files/, and the manifest is read from
        // files/data.txt.
        if (!TargetUrl.EndsWith("/"))
        {
            TargetUrl += "/";
        }

        serverUrl = TargetUrl;
        ReleaseNotes = string.Empty;

        try
        {
            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(TargetUrl + dataFileName);
            wr.UserAgent = "S785372667AableTalker";
            WebResponse hr = wr.GetResponse();
            Stream sr = hr.GetResponseStream();

            if (sr != null)
            {
                StreamReader rd = new StreamReader(sr, Encoding.UTF8);

                serverVersion = rd.ReadLine();

                while ((ResultLine = rd.ReadLine()) != null)
                {
                    if (ResultLine != string.Empty)
                    {
                        // Lines starting with %% are markers. The first one switches to notes
                        // mode, and any later one is skipped rather than added to the notes.
                        if (ResultLine.StartsWith("%%"))
                        {
                            Flag = true;
                            continue;
                        }

                        if (!Flag)
                        {
                            serverEntries.Add(ResultLine);
                        }
                        else
                        {
                            if (ReleaseNotes != string.Empty)
                            {
                                ReleaseNotes += "\r\n";
                            }

                            ReleaseNotes += ResultLine;
                        }
                    }
                }

                sr.Close();
            }

            hr.Close();
        }
        catch
        {
            // Any network or read error returns false, but entries read before the failure stay in
            // serverEntries.
            return false;
        }

        return true;
    }

    /// <summary>
    /// ローカルのデータファイルを取得する
    /// </summary>
    /// <param name="LocalPath">ローカルのフォルダが入っている文字列</param>
    /// <returns>
    /// 成功したらTrue
    /// 失敗したらFalseを返す
    /// </returns>
    public bool LoadLocalManifest(string LocalPath)
    {
        string ResultLine;

        if (!LocalPath.EndsWith(@"\"))
        {
            LocalPath += @"\";
        }

        try
        {
            using (StreamReader sr = new StreamReader(LocalPath + dataFileName, System.Text.Encoding.UTF8))
            {
                localVersion = sr.ReadLine();

                while ((ResultLine = sr.ReadLine()) != null)
                {
                    // The local file stops at the first %% line, so its notes are never read here;
                    // ReadNotes reads them separately.
                    if (ResultLine.StartsWith("%%"))
                    {
                        break;
                    }

                    if (ResultLine != string.Empty)
                    {
                        localEntries.Add(ResultLine);
                    }
                }
            }
        }
        catch
        {
            return false;
        }

        if (localEntries.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// データファイルに行を追加する
    /// </summary>
    /// <param name="LocalPath">ローカルのフォルダが入っている文字列</param>
    /// <param name="FileName">データファイルに書き込むファイル名</param>
    /// <returns>
    /// 成功したらTrue
    /// 失敗したらFalseを返す
    /// </returns>
    public bool SaveSelection(string LocalPath, string FileName)
    {
        try
        {
            // Both preconditions come from earlier calls: FetchManifest must have produced
            // entries, and SelectFileVersion must have chosen a version.
            if (serverEntries.Count == 0)
            {
                return false;
            }

            if (SelectedVersion == string.Empty)
            {
                return false;
            }

            if (!LocalPath.EndsWith(@"\"))
            {
                LocalPath += @"\";
            }

            List<string> NewData = new List<string>();
            string ResultLine;
            bool Flag = false;
            string NewLine = FileName + "," + SelectedVersion;

            // The folder comes from the first server entry with this name that has a third field.
            // Example: server a.dll,Ver0.9.0,lib with SelectedVersion Ver0.9.0 gives
            // a.dll,Ver0.9.0,lib.
            foreach (string stBf in serverEntries)
            {
                string[] ServerAry = stBf.Split(new char[] { ',' });

                if (ServerAry[0] == FileName && ServerAry.Length > 2)
                {
                    NewLine += "," + ServerAry[2];
                    break;
                }
            }

            // Existing local lines are copied in order, and each one whose name matches is
            // replaced by the new line. The old version line and the old notes are not kept.
            if (File.Exists(LocalPath + dataFileName))
            {
                using (StreamReader sr = new StreamReader(LocalPath + dataFileName, System.Text.Encoding.UTF8))
                {
                    sr.ReadLine();

                    while ((ResultLine = sr.ReadLine()) != null)
                    {
                        if (ResultLine.StartsWith("%%"))
                        {
                            break;
                        }

                        if (ResultLine == string.Empty)
                        {
                            continue;
                        }

                        string[] StrAry = ResultLine.Split(new char[] { ',' });

                        if (StrAry[0] == FileName)
                        {
                            NewData.Add(NewLine);
                            Flag = true;
                        }
                        else
                        {
                            NewData.Add(ResultLine);
                        }
                    }
                }
            }

            // When no existing line matched, or there was no file, the new line is appended at the
            // end.
            if (NewData.Count == 0 || !Flag)
            {
                NewData.Add(NewLine);
            }

            // The file is rewritten whole: the server version as header, the merged entries, a %%
            // marker and the server notes.
            using (StreamWriter wr = new StreamWriter(LocalPath + dataFileName))
            {
                wr.WriteLine(serverVersion);

                foreach (string stBf in NewData)
                {
                    wr.WriteLine(stBf);
                }

                wr.WriteLine("%%");

                wr.WriteLine(ReleaseNotes);
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 更新するかどうか確認する
    /// </summary>
    /// <param name="Flag">１なら強制にTrue、空欄だと行ごとの確認</param>
    /// <returns>
    /// 更新するならTrue
    /// 更新しないならFalse
    /// </returns>
    public bool IsUpdateNeeded(int Flag)
    {
        // The minimum check comes first, so a server version below MinVersion gives false even
        // when Flag is 1.
        if (MinVersion != null)
        {
            if (Utilities.VersionNumber(serverVersion) < Utilities.VersionNumber(MinVersion))
            {
                return false;
            }
        }

        if (Flag == 1)
        {
            return true;
        }

        // Otherwise versions are compared as plain strings, so any difference, older or newer,
        // counts as an update.
        if (serverVersion == localVersion)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// データファイルを取得
    /// </summary>
    /// <param name="TargetUrl">ダウンロードするURLが入っている文字列</param>
    /// <param name="LocalPath">フォルダが入っている文字列</param>
    /// <returns>
    /// 最終的にこれまで行ったらTrue
    /// サーバーにつながらないならFalse
    /// </returns>
    public bool FetchAndLoad(string TargetUrl, string LocalPath)
    {
        if (!FetchManifest(TargetUrl))
        {
            return false;
        }

        // A missing or empty local manifest is not an error. localEntries stays empty, and
        // ApplyUpdates then fetches every qualifying server file.
        LoadLocalManifest(LocalPath);

        return true;
    }

    /// <summary>
    /// ファイルとディレクトリを取得|削除|アップデート
    /// </summary>
    /// <param name="TargetUrl">取得するURLが入っている文字列</param>
    /// <param name="LocalPath">ファイルとディレクトリが入っている文字列</param>
    /// <returns>
    /// 最終的にこれまで行ったらTrue
    /// </returns>
    public bool ApplyUpdates(string TargetUrl, string LocalPath)
    {
        // LocalPath is joined by plain concatenation, so it must end with a backslash. Example:
        // a.dll,Ver0.9.0,lib/sub gives lib\sub\a.dll, fetched from serverUrl plus lib/sub/a.dll.gz
        // and unpacked beside its .gz.
        for (int i = 0; i < serverEntries.Count; i++)
        {
            string[] StrAry = serverEntries[i].Split(new char[] { ',' });

            string StrBf2 = string.Empty;
            string StrBf = string.Empty;
            if (StrAry.Length > 2)
            {
                StrBf = StrAry[2];

                StrBf = StrBf.Replace('/', '\\') + @"\";
            }

            StrBf2 = StrBf + StrAry[0];

            // With no local manifest, every server entry at or above MinVersion whose path stays
            // inside LocalPath is fetched.
            if (localEntries.Count == 0)
            {
                if (Utilities.VersionNumber(StrAry[1]) >= Utilities.VersionNumber(MinVersion) && IsUnderFolder(LocalPath, StrBf2))
                {
                    EnsureDirectory(LocalPath, StrBf);

                    string FilePath = StrAry[0];

                    if (StrAry.Length > 2)
                    {
                        FilePath = StrAry[2].Replace('/', '\\') + @"\" + FilePath;
                    }

                    StrBf2 = StrBf2.Replace('\\', '/');

                    // A failed download skips extraction. An extraction error is not caught here
                    // and ends the whole call with an exception.
                    if (DownloadArchive(StrBf2, LocalPath + FilePath))
                    {
                        ExtractArchive(LocalPath + FilePath);
                    }
                }
            }
            else
            {
                // A server entry is acted on only through the first local entry with the same
                // relative path. Server files missing from the local manifest are not fetched in
                // this branch.
                for (int j = 0; j < localEntries.Count; j++)
                {
                    string StrBf3 = string.Empty;
                    string StrBf4 = string.Empty;
                    string[] StrAry2 = localEntries[j].Split(new char[] { ',' });

                    if (StrAry2.Length > 2)
                    {
                        StrBf4 = StrAry2[2];

                        StrBf4 = StrBf4.Replace('/', '\\') + @"\";
                    }

                    StrBf3 = StrBf4 + StrAry2[0];

                    if (StrBf2 == StrBf3 && Utilities.VersionNumber(StrAry[1]) >= Utilities.VersionNumber(MinVersion))
                    {
                        // Equal version strings mean the file is current; the break after this
                        // block stops the search either way.
                        if (StrAry[1] != StrAry2[1])
                        {
                            if (!IsUnderFolder(LocalPath, StrBf3))
                            {
                                break;
                            }

                            StrBf4 = EnsureDirectory(LocalPath, StrBf4);

                            StrBf2 = StrBf2.Replace('\\', '/');

                            if (!DownloadArchive(StrBf2, LocalPath + StrBf3))
                            {
                                break;
                            }

                            ExtractArchive(LocalPath + StrBf3);
                        }

                        break;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the non-empty lines after the first %% line of the local manifest, joined with CRLF,
    /// or an empty string if the file is absent.
    /// </summary>
    public string ReadNotes(string LocalPath)
    {
        string StrBf0 = LocalPath + @"\";

        string ResultLine;

        string stOut = string.Empty;

        bool Flag = false;

        if (File.Exists(StrBf0 + dataFileName))
        {
            using (StreamReader sr = new StreamReader(StrBf0 + dataFileName, System.Text.Encoding.UTF8))
            {
                while ((ResultLine = sr.ReadLine()) != null)
                {
                    if (ResultLine.StartsWith("%%"))
                    {
                        Flag = true;
                        continue;
                    }

                    if (Flag && ResultLine != string.Empty)
                    {
                        if (stOut != string.Empty)
                        {
                            stOut += "\r\n";
                        }

                        stOut += ResultLine;
                    }
                }
            }
        }

        return stOut;
    }

    /// <summary>
    /// ローカルのデータファイルで下記のファルダにあるかどうか確認する
    /// </summary>
    /// <param name="FileName">ファイル名が入っている文字列</param>
    /// <returns>
    /// サーバーのデータにあるならTrue
    /// データにないならFalse
    /// </returns>
    public bool SelectFileVersion(string FileName)
    {
        // This also clears FileNames, so a list built by LoadFileNames does not survive this call.
        FileNames.Clear();
        SelectedVersion = string.Empty;

        if (serverEntries.Count == 0 && localEntries.Count == 0)
        {
            return false;
        }

        // Without a local manifest, the first server entry with this name is selected, whatever
        // its version.
        if (localEntries.Count == 0)
        {
            for (int i = 0; i < serverEntries.Count; i++)
            {
                string[] StrAry = serverEntries[i].Split(new char[] { ',' });

                if (FileName == StrAry[0])
                {
                    SelectedVersion = StrAry[1];
                    return true;
                }
            }

            return false;
        }

        // Matching here is by name alone, not by folder. For each server entry with the name, the
        // first local entry with the same name decides. Equal versions move on to the next server
        // entry, while a different version or no local entry selects the server version.
        for (int i = 0; i < serverEntries.Count; i++)
        {
            string[] StrAry = serverEntries[i].Split(new char[] { ',' });

            if (FileName != StrAry[0])
            {
                continue;
            }

            int j;

            for (j = 0; j < localEntries.Count; j++)
            {
                string[] StrAry2 = localEntries[j].Split(new char[] { ',' });

                if (FileName != StrAry2[0])
                {
                    continue;
                }

                if (StrAry[1] == StrAry2[1])
                {
                    break;
                }

                SelectedVersion = StrAry[1];
                return true;
            }

            if (j >= localEntries.Count)
            {
                SelectedVersion = StrAry[1];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// サーバーのデータで下記のフォルダで該当するものが存在するかどか確認する
    /// </summary>
    /// <param name="LocalPath">下記のフォルダが入っている文字列</param>
    /// <returns>
    /// サーバーのデータにあるならTrue
    /// データにないならFalse
    /// </returns>
    public bool LoadFileNames(string LocalPath)
    {
        FileNames.Clear();

        for (int i = 0; i < serverEntries.Count; i++)
        {
            string[] StrAry = serverEntries[i].Split(new char[] { ',' });

            FileNames.Add(StrAry[0]);
        }

        if (FileNames.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 指定したフォルダの下にあるパスかどうか確認する
    /// </summary>
    /// <param name="BasicFolPath">指定したフォルダが入っている文字列</param>
    /// <param name="RelativePath">上記のフォルダからの相対パスが入っている文字列</param>
    /// <returns>
    /// フォルダの下にあるならTrue、外に出るならFalse
    /// </returns>
    private static bool IsUnderFolder(string BasicFolPath, string RelativePath)
    {
        try
        {
            // Adding x and taking the directory name turns a base that ends in a separator into
            // that folder itself. A base without a trailing separator resolves to its parent
            // instead.
            string basePath = Path.GetDirectoryName(Path.GetFullPath(BasicFolPath + "x"));

            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            // GetFullPath resolves .. segments before the prefix test. Example: base C:\app\ with
            // lib\..\..\x.dll resolves to C:\x.dll and is rejected. A path equal to the base also
            // fails the length check.
            string fullPath = Path.GetFullPath(BasicFolPath + RelativePath);

            return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Creates the base and then each non-empty segment nested under it. Example: lib\sub\ creates
    /// base\lib and base\lib\sub, then returns base\lib\sub\.
    /// </summary>
    private string EnsureDirectory(string BasicFolPath, string FilePath)
    {
        int i;

        string stBf = BasicFolPath;

        Directory.CreateDirectory(stBf);

        string[] StrAry = FilePath.Split(new char[] { '\\' });

        // A single segment without a trailing backslash is created but not appended, so the base
        // itself is returned. An empty FilePath creates nothing beyond the base.
        if (StrAry.Length < 2)
        {
            if (StrAry[0] != string.Empty)
            {
                Directory.CreateDirectory(stBf + StrAry[0]);
            }
        }
        else
        {
            for (i = 0; i < StrAry.Length; i++)
            {
                if (StrAry[i] != string.Empty)
                {
                    Directory.CreateDirectory(stBf + StrAry[i]);

                    stBf = stBf + StrAry[i] + @"\";
                }
            }
        }

        return stBf;
    }

    /// <summary>
    /// ダウンロードしてくる
    /// </summary>
    /// <param name="DownUrl">ダウンロードしてきたいファイルのURLが入っている文字列</param>
    /// <param name="FilePath">探すならファイルのパスを入っている文字列</param>
    /// <returns>
    /// 成功したらTrue
    /// 失敗したらFalseを返す
    /// </returns>
    public bool DownloadFile(string DownUrl, string FilePath)
    {
        try
        {
            using (WebClient wc = new WebClient())
            {
                wc.DownloadFile(DownUrl, FilePath);
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ダウンロードしてくる
    /// </summary>
    /// <param name="FileUrl">ダウンロードしてきたいファイルのURLが入っている文字列</param>
    /// <param name="FilePath">探すならファイルのパスを入っている文字列</param>
    /// <returns>
    /// 成功したらTrue
    /// 失敗したらFalseを返す
    /// </returns>
    public bool DownloadArchive(string FileUrl, string FilePath)
    {
        // Both the URL and the local name get .gz, and ExtractArchive expects the compressed file
        // at exactly FilePath plus .gz.
        return DownloadFile(serverUrl + FileUrl + ".gz", FilePath + ".gz");
    }

    private bool ExtractArchive(string FilePath)
    {
        byte[] buffer = new byte[1024];

        using (FileStream sr = new FileStream(FilePath + ".gz", FileMode.Open, FileAccess.Read))
        using (GZipStream gz = new GZipStream(sr, CompressionMode.Decompress))
        using (FileStream fs = new FileStream(FilePath, FileMode.Create))
        {
            int read;

            while ((read = gz.Read(buffer, 0, buffer.Length)) > 0)
            {
                fs.Write(buffer, 0, read);
            }
        }

        // This runs only after the using blocks have closed all three streams, because the archive
        // cannot be deleted while it is still open.
        DeleteFile(FilePath + ".gz");

        return true;
    }

    public void DeleteFile(string FilePath)
    {
        FileInfo fi = new FileInfo(FilePath);
        if (fi.Exists)
        {
            // FileInfo.Delete fails on read-only files, so the attribute is reset first. Setting
            // Normal clears every other attribute as well.
            if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                fi.Attributes = FileAttributes.Normal;
            }
            fi.Delete();
        }
    }
}
