/*
 * Drives SettingsForm and KeyCaptureForm through the main window's buttons inside Ui.RunMain.
 * Ui.OnDialog hands each modal dialog to the test's steps once it is open. The settings tests
 * check both the eight key texts a dialog shows and the bytes left in the settings file. The
 * capture test feeds the hook's messages and checks the native calls that NativeOut reads back
 * from standard output.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>The key settings and key capture dialogs, opened from the main window.</summary>
public class DialogTests
{
    /// <summary>
    /// The file the settings dialog loads and saves; deleting or overwriting it sets the keys each
    /// test starts from.
    /// </summary>
    static readonly string SettingsFile = Launcher.DataPath + "6ten_AI_0" + ResourceLookup.qu(-2108976014);
    /// <summary>
    /// Same order as the bytes in the file: six keys, then the keyboard key, then the IME space
    /// key. Box(d, i) indexes this array.
    /// </summary>
    static readonly string[] Boxes = { "comboBoxKeyGet0", "comboBoxKeyGet1", "comboBoxKeyGet2", "comboBoxKeyGet3", "comboBoxKeyGet4", "comboBoxKeyGet5", "comboBoxKeyGetKeybd", "comboBoxIMESpaceKey" };

    [Fact]
    public void KeySettingsShowsDefaultsKeepsAChangeOnOkAndNothingOnCancel()
    {
        // With no file the dialog shows its defaults, which the Assert below lists.
        File.Delete(SettingsFile);
        Assert.Equal(new[] { "F", "D", "S", "J", "K", "L", "無変換", "SPACE" }, OpenSettings(d =>
        {
            Box(d, 0).SelectedIndex = 0;
            Box(d, 7).SelectedIndex = Box(d, 7).FindStringExact("変換");
            Ui.Find<Button>(d, ResourceLookup.qu(-2108978475)).PerformClick();
        }));
        // Each key is one byte of its Keys value: letters as their character code, the last two as
        // the IME key codes. Index 0 of the first box is 'A', so 'F' became 'A'.
        Assert.Equal(new byte[] { (byte)'A', (byte)'D', (byte)'S', (byte)'J', (byte)'K', (byte)'L', (byte)Keys.IMENonconvert, (byte)Keys.IMEConvert }, File.ReadAllBytes(SettingsFile));
        // The second open shows the 'A' kept from before, while the change to box 1 made before
        // the second button must leave byte 1 as 'D'.
        Assert.Equal("A", OpenSettings(d =>
        {
            Box(d, 1).SelectedIndex = 0;
            Ui.Find<Button>(d, ResourceLookup.qu(-2108978438)).PerformClick();
        })[0]);
        Assert.Equal((byte)'D', File.ReadAllBytes(SettingsFile)[1]);
    }

    [Fact]
    public void AnEmptySettingsFileKeepsTheDefaultsAndAShortOneOnlyWhatItHolds()
    {
        // An empty file keeps every default; a two-byte file sets only the first two keys, so the
        // third stays "S".
        File.WriteAllBytes(SettingsFile, new byte[0]);
        Assert.Equal("F", OpenSettings(d => d.Close())[0]);
        File.WriteAllBytes(SettingsFile, new[] { (byte)'A', (byte)'B' });
        Assert.Equal(new[] { "A", "B", "S" }, OpenSettings(d => d.Close()).Take(3));
    }

    [Fact]
    public void KeyCaptureShowsTheKeysAndAsksToGoOn()
    {
        Ui.Fresh();
        string box = null, label = null, printed = null;
        Ui.RunMain(form =>
        {
            long mark = NativeOut.Mark();
            // The watcher must be set before button9 is clicked, because the click blocks in
            // ShowDialog until the dialog closes.
            Ui.OnDialog<KeyCaptureForm>(d =>
            {
                Assert.Contains("ChgChk6TenMode 1", NativeOut.Since(mark));
                Ui.Answer(DialogResult.OK, b => box = (string)Ui.Field(b, "msgbox_text"));
                Ui.Answer(DialogResult.Yes);
                Capture(d, Keys.F, Keys.D);
                label = Ui.Find<Label>(d, "statusLabel").Text;
                printed = NativeOut.Since(mark);
                Ui.Find<Button>(d, "closeButton").PerformClick();
            });
            Ui.Find<Button>(form, "button9").PerformClick();
            // Closing the dialog turns capture mode off and clears the hook's handle.
            Assert.EndsWith("ChgChk6TenMode 0\nSetChk6TenHandle (nil)\n", NativeOut.Since(mark));

            bool closed = false;
            Ui.OnDialog<KeyCaptureForm>(d =>
            {
                Ui.Answer(DialogResult.OK);
                // Answering No must end the dialog by itself; the Close call only keeps the run
                // from hanging when it does not.
                Ui.Answer(DialogResult.No);
                Capture(d, Keys.J);
                closed = d.IsDisposed || !d.Visible;
                if (!closed) d.Close();
            });
            Ui.Find<Button>(form, "button9").PerformClick();
            Assert.True(closed);
        });
        Assert.Equal("2キー　FD", box);
        Assert.Equal("2キー　FD", label);
        // The order is on when opened, off after the capture, and on again after Yes.
        Assert.Equal(new[] { "ChgChk6TenMode 1", "ChgChk6TenMode 0", "ChgChk6TenMode 1" }, printed.Split('\n').Where(line => line.StartsWith("ChgChk6TenMode")));
    }

    /// <summary>The hook's messages for one capture: start, each key, end.</summary>
    static void Capture(Form dialog, params Keys[] keys)
    {
        ImeBridge hook = Launcher.Tracker;
        // Start, then one message per key with its index in wParam and its key code in lParam,
        // then end.
        Ui.Send(dialog, hook.Chk6TenStartId, 0, 0);
        for (int i = 0; i < keys.Length; i++) Ui.Send(dialog, hook.Chk6TenKeyId, i, (int)keys[i]);
        Ui.Send(dialog, hook.Chk6TenEndId, 0, 0);
    }

    static ComboBox Box(Form dialog, int index)
    {
        return (ComboBox)Ui.Field(dialog, Boxes[index]);
    }

    /// <summary>Opens the key settings from the main window; returns the keys it showed.</summary>
    static string[] OpenSettings(System.Action<SettingsForm> then)
    {
        string[] shown = null;
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            Ui.OnDialog<SettingsForm>(d =>
            {
                // The texts are read before the steps run, so they show what the dialog loaded,
                // not what the steps change.
                shown = Enumerable.Range(0, 8).Select(i => Box(d, i).Text).ToArray();
                then(d);
            });
            Ui.Find<Button>(form, "button8").PerformClick();
        });
        return shown;
    }
}
