/*
 * Runs the program's update check and update against a LocalServer that serves a copy of the
 * repository's stubs/update-server folder. The constructor makes a fresh temporary root with an
 * empty app folder and that server copy, then points RegistryHelper.PrimaryHost and
 * Launcher.StartupPath at them. Dispose puts both static values back, so each test starts from its
 * own folders. Tests write data.txt manifests on either side, then either drive the main form
 * through Ui or call RegistryHelper directly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

/// <summary>The update check and the update, against the stand-in server served on this machine.</summary>
public class UpdateTests : IDisposable
{
    /// <summary>
    /// Marker the main form adds to its title when an update is found; tests look for it in
    /// form.Text.
    /// </summary>
    const string Mark = "(新しいバージョンがあります)";
    readonly string app, server;
    /// <summary>
    /// savedStartup is read when the fields initialise, before the constructor replaces
    /// Launcher.StartupPath; savedHost is read in the constructor, after Ui.Fresh.
    /// </summary>
    readonly string savedStartup = Launcher.StartupPath, savedHost;
    readonly LocalServer served;

    public UpdateTests()
    {
        Ui.Fresh();
        savedHost = RegistryHelper.PrimaryHost;
        // The "N" GUID gives 32 hex digits, so each test instance gets its own folder.
        string root = Path.Combine(Path.GetTempPath(), "braille-chord-update-" + Guid.NewGuid().ToString("N"));
        app = Path.Combine(root, "app");
        server = Path.Combine(root, "server");
        Directory.CreateDirectory(app);
        // The stub folder is copied so tests can rewrite the server's data.txt and add .gz files
        // without touching the repository.
        Copy(Path.Combine(RepoFolder(), "stubs", "update-server"), server);
        served = new LocalServer(server);
        RegistryHelper.PrimaryHost = served.Address;
        Launcher.StartupPath = app;
    }

    public void Dispose()
    {
        served.Dispose();
        Launcher.StartupPath = savedStartup;
        RegistryHelper.PrimaryHost = savedHost;
    }

    [Fact]
    public void ANewerServerVersionMarksTheTitleAndTheSameDoesNot()
    {
        // Local Ver0.9.0 is below the server's Ver0.9.1, so the marker appears; at equal versions
        // it must not.
        File.WriteAllText(Path.Combine(app, "data.txt"), "Ver0.9.0\r\nreadme.txt,Ver0.9.0\r\n%%\r\n");
        Ui.RunMain(form => Assert.Contains(Mark, form.Text));
        File.WriteAllText(Path.Combine(app, "data.txt"), "Ver0.9.1\r\nreadme.txt,Ver0.9.1\r\n%%\r\n");
        Ui.RunMain(form => Assert.DoesNotContain(Mark, form.Text));
    }

    [Fact]
    public void YesUpdatesTheChangedFilesRecordsTheVersionsAndEnds()
    {
        File.WriteAllText(Path.Combine(app, "data.txt"), "Ver0.9.0\r\nreadme.txt,Ver0.9.0\r\nhelp.txt,Ver0.9.0,doc\r\nsame.txt,Ver0.9.1\r\n%%\r\n");
        InsertEntry("same.txt,Ver0.9.1");
        File.Copy(Path.Combine(server, "readme.txt.gz"), Path.Combine(server, "same.txt.gz"));
        AskToUpdate();
        string message = null;
        // The answer is queued before the dialog appears; OnDialog then reads and closes the
        // MessageForm that reports the update.
        Ui.Answer(DialogResult.Yes);
        Ui.OnDialog<MessageForm>(d =>
        {
            message = Ui.Find<Label>(d, "label1").Text;
            Ui.Find<Button>(d, "button1").PerformClick();
        });
        bool opened = false;
        // The callback sets opened only if the main form runs; after a Yes update the program ends
        // instead.
        Ui.RunMain(form => opened = true);

        Assert.False(opened);
        Assert.NotEmpty(message);
        Assert.Equal("readme of version 0.9.1\n", File.ReadAllText(Path.Combine(app, "readme.txt")));
        Assert.Equal("help of version 0.9.1\n", File.ReadAllText(Path.Combine(app, "doc", "help.txt")));
        Assert.False(File.Exists(Path.Combine(app, "same.txt")));
        string[] data = File.ReadAllLines(Path.Combine(app, "data.txt"));
        Assert.Equal("Ver0.9.1", data[0]);
        Assert.Contains("readme.txt,Ver0.9.1", data);
        Assert.Contains("help.txt,Ver0.9.1,doc", data);
        Ui.RunMain(form => Assert.DoesNotContain(Mark, form.Text));
    }

    [Fact]
    public void NoStartsAsUsualAndWritesNothing()
    {
        AskToUpdate();
        Ui.Answer(DialogResult.No);
        // Since(mark) returns only the native calls made after this point, so SetHook shows that
        // startup went on as usual.
        long mark = NativeOut.Mark();
        Ui.RunMain(form => Assert.Contains(Mark, form.Text));
        Assert.Contains("SetHook", NativeOut.Since(mark));
        Assert.Empty(Directory.GetFileSystemEntries(app));
    }

    [Fact]
    public void AnEntryLeadingOutOfTheProgramFolderIsNotWritten()
    {
        // The ".." subfolder would resolve to the temporary root above app; readme must still
        // update while evil.txt stays unwritten.
        InsertEntry("evil.txt,Ver0.9.1,..");
        File.Copy(Path.Combine(server, "readme.txt.gz"), Path.Combine(server, "evil.txt.gz"));
        AskToUpdate();
        Ui.Answer(DialogResult.Yes);
        Ui.OnDialog<MessageForm>(d => d.Close());
        Ui.RunMain(form => { });
        Assert.True(File.Exists(Path.Combine(app, "readme.txt")));
        Assert.False(File.Exists(Path.Combine(app, "..", "evil.txt")));
    }

    [Fact]
    public void VersionsCompareByNumberAndNoneBelowTheMinimumCounts()
    {
        // 0.8.9 is newer than 0.8.8, but it is below the 0.8.10 minimum, so no update. In the
        // third case, 10 beats 9 by number even though "1" sorts before "9" as text.
        Assert.False(Needed("Ver0.8.9", "Ver0.8.8", 0, "Ver0.8.10"));
        Assert.True(Needed("Ver0.8.10", "Ver0.8.9", 0, "Ver0.8.10"));
        Assert.True(Needed("Ver0.10.0", "Ver0.9.1", 0, "Ver0.9.1"));
        Assert.False(Needed("Ver0.9.1", "Ver0.9.1", 0, "Ver0.8.10"));
        // Equal versions need no update unless the flag is 1.
        Assert.True(Needed("Ver0.9.1", "Ver0.9.1", 1, "Ver0.8.10"));
    }

    [Fact]
    public void AManifestWithoutNotesOrWithBlankLinesListsItsFiles()
    {
        // No %% line and blank lines; the notes come back as an empty string.
        File.WriteAllText(Path.Combine(server, "data.txt"), "Ver0.9.1\r\n\r\nreadme.txt,Ver0.9.1\r\n\r\n");
        RegistryHelper registry = new RegistryHelper();
        Assert.True(registry.FetchAndLoad(served.Address, app + Path.DirectorySeparatorChar));
        registry.LoadFileNames(app);
        Assert.Equal(new[] { "readme.txt" }, registry.FileNames);
        Assert.Equal("", registry.ReleaseNotes);
    }

    [Fact]
    public void AMissingLocalListNeedsEveryServerFile()
    {
        RegistryHelper registry = new RegistryHelper();
        Assert.True(registry.FetchAndLoad(served.Address, app + Path.DirectorySeparatorChar));
        // No local data.txt, so the local load fails, yet every server file counts as needed.
        Assert.False(registry.LoadLocalManifest(app + Path.DirectorySeparatorChar));
        Assert.True(registry.IsUpdateNeeded(0));
        Assert.True(registry.SelectFileVersion("help.txt"));
        Assert.Equal("Ver0.9.1", registry.SelectedVersion);
        // The target folder was never created, so saving the selection reports failure.
        Assert.False(registry.SaveSelection(Path.Combine(app, "gone") + Path.DirectorySeparatorChar, "help.txt"));
    }

    bool Needed(string serverVersion, string localVersion, int flag, string minimum)
    {
        // Both manifests get one readme entry at their own version and no %% line.
        File.WriteAllText(Path.Combine(server, "data.txt"), serverVersion + "\r\nreadme.txt," + serverVersion + "\r\n");
        File.WriteAllText(Path.Combine(app, "data.txt"), localVersion + "\r\nreadme.txt," + localVersion + "\r\n");
        RegistryHelper registry = new RegistryHelper();
        registry.MinVersion = minimum;
        registry.FetchAndLoad(served.Address, app + Path.DirectorySeparatorChar);
        return registry.IsUpdateNeeded(flag);
    }

    /// <summary>Stores 更新を確認 as checked.</summary>
    static void AskToUpdate()
    {
        SettingsStore store = new SettingsStore();
        store.UpdateCheck = 1;
        store.Save();
    }

    /// <summary>Adds a line to the server's file list.</summary>
    void InsertEntry(string line)
    {
        string manifest = Path.Combine(server, "data.txt");
        // Inserts the line before each "%%", so the manifest must already hold one.
        File.WriteAllText(manifest, File.ReadAllText(manifest).Replace("%%", line + "\r\n%%"));
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        // Recurses into subfolders, keeping names and layout.
        foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string folder in Directory.GetDirectories(from)) Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
    }

    static string RepoFolder()
    {
        // Starts at the test binaries and walks up to the first folder holding stubs.
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(folder, "stubs"))) folder = Path.GetDirectoryName(folder);
        return folder;
    }
}
