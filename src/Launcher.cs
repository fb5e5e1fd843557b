using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// The program's start, and what its windows share.
/// </summary>
internal static class Launcher
{
    public static ImeBridge Tracker;
    public static SettingsStore Store;
    /// <summary>The program's folder.</summary>
    public static string StartupPath = Path.GetDirectoryName(typeof(Launcher).Assembly.Location);
    /// <summary>The folder SettingsForm keeps its file in, ending in a separator.</summary>
    public static string DataPath = StartupPath + Path.DirectorySeparatorChar;
    public static string ApplicationName = Assembly.GetExecutingAssembly().GetName().Version.ToString();

    [STAThread]
    private static void Main()
    {
        string server = ConfigurationManager.AppSettings["UpdateServer"];
        if (!string.IsNullOrEmpty(server))
        {
            RegistryHelper.PrimaryHost = server;
        }
        Store = new SettingsStore();
        Application.EnableVisualStyles();
        Application.Run(new MainForm());
        Store.Save();
    }

    /// <summary>
    /// Downloads every changed file the update server lists into the program's folder, records the
    /// new versions in the local data.txt, tells the user and ends the program.
    /// </summary>
    public static void ApplyUpdate()
    {
        string folder = StartupPath + Path.DirectorySeparatorChar;
        RegistryHelper registry = new RegistryHelper();
        registry.FetchAndLoad(RegistryHelper.PrimaryHost, folder);
        registry.ApplyUpdates(RegistryHelper.PrimaryHost, folder);
        registry.LoadFileNames(folder);
        // SelectFileVersion clears FileNames, so the names are walked from a copy.
        foreach (string name in new List<string>(registry.FileNames))
        {
            if (registry.SelectFileVersion(name))
            {
                registry.SaveSelection(folder, name);
            }
        }
        using (MessageForm message = new MessageForm())
        {
            message.SetMessage("更新が完了しました。本ソフトウェアを再起動してください。");
            message.ShowDialog();
        }
        Application.Exit();
    }
}
