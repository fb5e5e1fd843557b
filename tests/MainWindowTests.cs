/*
 * Each test clears the stored settings with Ui.Fresh, starts the program through Ui.RunMain, and
 * drives MainForm with buttons, combo boxes, check boxes, tray menu items and window messages sent
 * as the hook would send them. Results are checked in the form's own state and in Launcher.Store.
 * They are also checked in the pixels of the braille cell pictures through Ui.Dot and on the
 * clipboard. Native calls and spoken text printed to standard output are read between NativeOut
 * marks. Message ids come from the current Launcher.Tracker.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;

/// <summary>The main window's jobs, used as a user and the hook use them.</summary>
public class MainWindowTests
{
    static ImeBridge Hook { get { return Launcher.Tracker; } }

    [Fact]
    public void DisplayButtonsAndTrayMenuSwitchTheMode()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            long mark = NativeOut.Mark();
            // The large display shows in three places: the title suffix, DisplayMode 1 and a
            // SetMode 1 call.
            Ui.Find<Button>(form, "button3").PerformClick();
            Assert.EndsWith("(大表示)", form.Text);
            Assert.Equal(1, Launcher.Store.DisplayMode);
            Assert.Contains("SetMode 1", NativeOut.Since(mark));
            ((ToolStripMenuItem)Ui.Field(form, "smallToolStripMenuItem")).PerformClick();
            Assert.EndsWith("(小表示)", form.Text);
            Assert.Equal(0, Launcher.Store.DisplayMode);
            // EndsWith shows that SetMode 0 was the last call printed.
            Assert.EndsWith("SetMode 0\n", NativeOut.Since(mark));
        });
    }

    [Fact]
    public void ChoicesReachTheHookAndAreBackAfterARestart()
    {
        Ui.Fresh();
        long mark = NativeOut.Mark();
        Ui.RunMain(form =>
        {
            // Gives startup time to finish before the choices are made.
            Ui.Pump(300);
            Ui.Find<ComboBox>(form, "comboBox5").SelectedIndex = 1;
            Ui.Find<ComboBox>(form, "comboBox3").SelectedIndex = 1;
            Ui.Find<ComboBox>(form, "comboBox1").SelectedIndex = 1;
            Ui.Find<ComboBox>(form, "comboBox4").SelectedIndex = 1;
            Ui.Find<ComboBox>(form, "comboBox6").SelectedIndex = 2;
            Ui.Click(Ui.Find<CheckBox>(form, "checkBox1"));
            Ui.Click(Ui.Find<CheckBox>(form, "checkBox2"));
        });
        string printed = NativeOut.Since(mark);
        // Each choice above must reach the hook as one of these calls; the check does not tie a
        // call to a particular box.
        foreach (string call in new[] { "SetKanji 0", "KeyEnable 2", "ChgInputMode 1", "SetHitaiou 1" })
            Assert.Contains(call, printed);

        // The second run reads what Store.Save wrote when the first run ended, so every choice
        // comes back. The restored choices also start the window hidden, with only the tray icon
        // showing.
        Ui.RunMain(form =>
        {
            Ui.Pump(300);
            Assert.Equal(1, Ui.Find<ComboBox>(form, "comboBox5").SelectedIndex);
            Assert.Equal(1, Ui.Find<ComboBox>(form, "comboBox3").SelectedIndex);
            Assert.Equal(1, Ui.Find<ComboBox>(form, "comboBox1").SelectedIndex);
            Assert.Equal(1, Ui.Find<ComboBox>(form, "comboBox4").SelectedIndex);
            Assert.Equal(2, Ui.Find<ComboBox>(form, "comboBox6").SelectedIndex);
            Assert.True(Ui.Find<CheckBox>(form, "checkBox2").Checked);
            Assert.True(Ui.Find<CheckBox>(form, "checkBox1").Checked);
            Assert.False(form.Visible);
            Assert.True(((NotifyIcon)Ui.Field(form, "notifyIcon1")).Visible);
        });
    }

    [Fact]
    public void CellMessageDrawsTheDotsOfItsMask()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            // wParam is the cell index and lParam the dot mask: 0x05 sets bits 0 and 2, so dots 0
            // and 2 of cell 1 are black.
            Ui.Send(form, Hook.MessageId, 1, 0x05);
            Assert.Equal(new[] { true, false, true, false, false, false }, Dots(form, 1, 6));
        });
    }

    [Fact]
    public void KeyMessageShowsAndSpeaksTheKeyName()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            long mark = ReadAloud(form);
            // lParam is the key number: 2 shows キー2 and is read as キー２, with a full-width digit; 5
            // has no name and shows 不明なキー.
            Ui.Send(form, Hook.MessageId2, 0, 2);
            Assert.Equal("キー2", Ui.Find<Label>(form, "label2").Text);
            Ui.Pump(300);
            Assert.Contains("キー２\n", NativeOut.Since(mark));
            Ui.Send(form, Hook.MessageId2, 0, 5);
            Assert.Equal("不明なキー", Ui.Find<Label>(form, "label2").Text);

            // A key that comes while earlier text is still being read is read after it.
            NativeOut.Hold();
            // While output is held, the worker is still inside reading "よみあげ" when key 1 arrives.
            // After Release, both are printed in order.
            CopyData(form, 10, "よみあげ");
            Ui.Pump(200);
            Ui.Send(form, Hook.MessageId2, 0, 1);
            NativeOut.Release();
            Ui.Pump(300);
            Assert.EndsWith("よみあげ\nキー１\n", NativeOut.Since(mark));
        });
    }

    [Fact]
    public void ControlMessageSetsTheModeAndTogglesTheTray()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            // With wParam 2, lParam 1 selects the large display; each message with wParam 3
            // switches the window between hidden and shown.
            Ui.Send(form, Hook.MessageId3, 2, 1);
            Assert.EndsWith("(大表示)", form.Text);
            Ui.Send(form, Hook.MessageId3, 3, 0);
            Assert.False(form.Visible);
            Ui.Send(form, Hook.MessageId3, 3, 0);
            Assert.True(form.Visible);
        });
    }

    [Fact]
    public void CopiedTextFromAnotherProgramIsSpoken()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            long mark = ReadAloud(form);
            CopyData(form, 10, "よみあげ");
            // Empty text leads to no output, so the output still ends with the first text.
            CopyData(form, 10, "");
            Ui.Pump(300);
            Assert.EndsWith("よみあげ\n", NativeOut.Since(mark));
        });
    }

    [Fact]
    public void SpeechGoesToTheReaderOrTheClipboardOrNowhere()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            long mark = ReadAloud(form);
            ComboBox speech = Ui.Find<ComboBox>(form, "comboBox6");
            // In reading mode the text is cleaned first: "=" and "-" are dropped and the digits
            // widened, so "a=1-2" is read as "a１２".
            CopyData(form, 10, "a=1-2");
            Ui.Pump(300);
            Assert.EndsWith("a１２\n", NativeOut.Since(mark));

            // Choice 2 puts the raw text on the clipboard instead of reading it; choice 0 below
            // neither prints nor copies.
            speech.SelectedIndex = 2;
            Clipboard.Clear();
            CopyData(form, 10, "b=3");
            Ui.Pump(300);
            Assert.Equal("b=3", Clipboard.GetText());

            speech.SelectedIndex = 0;
            mark = NativeOut.Mark();
            Clipboard.Clear();
            CopyData(form, 10, "c");
            Ui.Pump(300);
            Assert.Equal("", NativeOut.Since(mark));
            Assert.Equal("", Clipboard.GetText());
        });
    }

    [Fact]
    public void TrayHidesOpenShowsAndExitAsksFirst()
    {
        Ui.Fresh();
        long mark = NativeOut.Mark();
        Ui.RunMain(form =>
        {
            // This speech choice is checked again in the registry after the program exits.
            Ui.Find<ComboBox>(form, "comboBox6").SelectedIndex = 1;
            Ui.Find<Button>(form, "button1").PerformClick();
            Assert.False(form.Visible);
            Assert.True(((NotifyIcon)Ui.Field(form, "notifyIcon1")).Visible);
            ((ToolStripMenuItem)Ui.Field(form, "openToolStripMenuItem1")).PerformClick();
            Assert.True(form.Visible);
            Ui.Pump(300);
            Assert.Contains("ウィンドウを開きました\n", NativeOut.Since(mark));

            // Answering No to the exit question keeps the form and the hook. Yes, given through
            // the tray's exit item, closes the form, and ResetHook is printed.
            Ui.Answer(DialogResult.No);
            Ui.Find<Button>(form, "button2").PerformClick();
            Assert.False(form.IsDisposed);
            Assert.DoesNotContain("ResetHook", NativeOut.Since(mark));
            Ui.Answer(DialogResult.Yes);
            ((ToolStripMenuItem)Ui.Field(form, "exitToolStripMenuItem")).PerformClick();
            Assert.True(form.IsDisposed);
        });
        Assert.Contains("ResetHook", NativeOut.Since(mark));
        // A new SettingsStore reads the registry, which shows that Save ran when Main ended.
        Assert.Equal(1, new SettingsStore().SpeechMode);
    }

    [Fact]
    public void VersionDialogShowsTheVersionAndCloses()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            string heading = null;
            Ui.OnDialog<AboutForm2>(d =>
            {
                heading = Ui.Find<Label>(d, "titleLabel").Text;
                Ui.Find<Button>(d, "closeButton").PerformClick();
            });
            Ui.Find<Button>(form, "button4").PerformClick();
            // The heading ends with " / " and the assembly version that Launcher.ApplicationName
            // holds.
            Assert.EndsWith(" / " + Launcher.ApplicationName, heading);
        });
    }

    [Fact]
    public void HelpAndHomePageHandTheirAddressesToTheSystem()
    {
        Ui.Fresh();
        long mark = NativeOut.Mark();
        Ui.RunMain(form =>
        {
            foreach (string button in new[] { "button6", "button7" })
            {
                // Mono here starts no handler for web addresses and throws once it has the address.
                try { Ui.Find<Button>(form, button).PerformClick(); }
                catch (System.ComponentModel.Win32Exception) { }
            }
        });
        // test.runsettings has Mono trace each Process.Start call with its argument.
        string traced = NativeOut.Since(mark);
        // Each button's address must appear in Mono's trace, followed by the trace's closing
        // characters.
        Assert.Contains(":http://help.example/])", traced);
        Assert.Contains(":http://home.example/])", traced);
    }

    /// <summary>Chooses 読み上げ2, lets the speech worker start, and marks what was printed so far.</summary>
    static long ReadAloud(MainForm form)
    {
        // Index 1 is the reading choice; the pause lets the speech worker start before the mark is
        // taken.
        Ui.Find<ComboBox>(form, "comboBox6").SelectedIndex = 1;
        Ui.Pump(200);
        return NativeOut.Mark();
    }

    static bool[] Dots(MainForm form, int cell, int count)
    {
        bool[] dots = new bool[count];
        // Dot indexes run from 0 to count - 1; a count of 6 covers the upper dots only.
        for (int i = 0; i < count; i++) dots[i] = Ui.Dot(form, cell, i);
        return dots;
    }

    /// <summary>Sends WM_COPYDATA with the tag and UTF-16 text, as another program would.</summary>
    static void CopyData(Form form, int tag, string text)
    {
        // UTF-16 bytes with no terminator: "よみあげ" is four characters, so eight bytes.
        byte[] bytes = Encoding.Unicode.GetBytes(text);
        IntPtr data = Marshal.AllocHGlobal(bytes.Length + 1);
        // Laid out as COPYDATASTRUCT: dwData is pointer-sized at offset 0, cbData is a 32-bit
        // count at IntPtr.Size, and lpData is at 2 * IntPtr.Size. On 64 bit, three pointer sizes
        // cover the padding after cbData.
        IntPtr copy = Marshal.AllocHGlobal(3 * IntPtr.Size);
        try
        {
            Marshal.Copy(bytes, 0, data, bytes.Length);
            Marshal.WriteIntPtr(copy, new IntPtr(tag));
            Marshal.WriteInt32(copy, IntPtr.Size, bytes.Length);
            Marshal.WriteIntPtr(copy, 2 * IntPtr.Size, data);
            // 0x004A is WM_COPYDATA. Ui.Send calls WndProc directly, so the buffers are still
            // valid while the handler reads them and are freed only afterwards.
            Ui.Send(form, 0x004A, IntPtr.Zero, copy);
        }
        finally
        {
            Marshal.FreeHGlobal(copy);
            Marshal.FreeHGlobal(data);
        }
    }
}
