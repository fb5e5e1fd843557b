/*
 * Keeps ten integer settings in the current user's registry under KeyPath. The constructor reads
 * each one once, and a missing key or value gives 0. The program changes the fields in memory, and
 * Save writes all of them back. Launcher.Main builds the store before the main window runs and
 * saves it after the window closes. The left/right flag is private: only SetLeftRight and
 * ResetLeftRight change it, and IsExchanging reads it.
 */
using Microsoft.Win32;

/// <summary>
/// The program's settings, kept in the current user's registry across runs; a value never stored
/// reads 0.
/// </summary>
internal sealed class SettingsStore
{
    public const string KeyPath = @"Software\BrailleChordInput";

    public int UpdateCheck;
    public int InputMode;
    public int KeyMode;
    public int HitaiouMode;
    public int OptionMode;
    public int SpeechMode;
    public int KanjiMode;
    public int DisplayMode;
    public int TargetClearMode;
    private int leftRight;

    public SettingsStore()
    {
        // OpenSubKey gives null when the key is absent, as on a first run or after Ui.Fresh; Read
        // handles the null, so every field then starts at 0.
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
        {
            UpdateCheck = Read(key, "UpdateCheck");
            InputMode = Read(key, "InputMode");
            KeyMode = Read(key, "KeyMode");
            HitaiouMode = Read(key, "HitaiouMode");
            OptionMode = Read(key, "OptionMode");
            SpeechMode = Read(key, "SpeechMode");
            KanjiMode = Read(key, "KanjiMode");
            DisplayMode = Read(key, "DisplayMode");
            TargetClearMode = Read(key, "TargetClearMode");
            leftRight = Read(key, "LeftRight");
        }
    }

    private static int Read(RegistryKey key, string name)
    {
        // GetValue returns the default 0 when the name is missing. The cast expects a DWORD, which
        // is what Save writes.
        return key == null ? 0 : (int)key.GetValue(name, 0);
    }

    public void SetLeftRight()
    {
        leftRight = 1;
    }

    public void ResetLeftRight()
    {
        leftRight = 0;
    }

    public bool IsExchanging()
    {
        // Only exactly 1 counts as exchanging; any other stored number, such as 2, reads as not
        // exchanging.
        return leftRight == 1;
    }

    /// <summary>
    /// Writes every setting to the registry.
    /// </summary>
    public void Save()
    {
        // CreateSubKey opens the key or creates it, so Save also works when nothing was stored
        // before.
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
        {
            key.SetValue("UpdateCheck", UpdateCheck);
            key.SetValue("InputMode", InputMode);
            key.SetValue("KeyMode", KeyMode);
            key.SetValue("HitaiouMode", HitaiouMode);
            key.SetValue("OptionMode", OptionMode);
            key.SetValue("SpeechMode", SpeechMode);
            key.SetValue("KanjiMode", KanjiMode);
            key.SetValue("DisplayMode", DisplayMode);
            key.SetValue("TargetClearMode", TargetClearMode);
            key.SetValue("LeftRight", leftRight);
        }
    }
}
