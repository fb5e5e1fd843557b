/*
 * Checks a first run from empty settings: a small-display title, every combo box at index 0, blank
 * cells and a ready reader. The first run then changes the input choice and the display, and a
 * second run must start with both restored. The hook calls printed during each run are checked as
 * well.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsWithItsStoredSettingsAndKeepsChangedOnes()
    {
        Ui.Fresh();
        long mark = NativeOut.Mark();
        Ui.RunMain(form =>
        {
            Assert.Equal("Yam6Ten " + Launcher.ApplicationName + "  (小表示)", form.Text);
            foreach (string box in new[] { "comboBox1", "comboBox2", "comboBox3", "comboBox4", "comboBox5", "comboBox6" })
                Assert.Equal(0, Ui.Find<ComboBox>(form, box).SelectedIndex);
            for (int cell = 0; cell < 4; cell++)
                Assert.All(Enumerable.Range(0, 6), dot => Assert.False(Ui.Dot(form, cell, dot)));
            // keySender is a static field of MainForm, so it is read through the type, not the
            // form.
            Assert.True((bool)Ui.Field(Ui.Field(typeof(MainForm), "keySender"), "readerReady"));
            Ui.Find<ComboBox>(form, "comboBox1").SelectedIndex = 2;
            Ui.Find<Button>(form, "button3").PerformClick();
        });
        string printed = NativeOut.Since(mark);
        Assert.Contains("SetHook", printed);
        // The window handle reaches the hook printed in hexadecimal.
        Assert.Contains("SetHandle 0x", printed);
        Assert.Contains("SetMode 0", printed);

        mark = NativeOut.Mark();
        Ui.RunMain(form =>
        {
            Assert.Equal("Yam6Ten " + Launcher.ApplicationName + "  (大表示)", form.Text);
            Assert.Equal(2, Ui.Find<ComboBox>(form, "comboBox1").SelectedIndex);
        });
        // The restored input choice 2 is passed to the hook at startup, without any click.
        Assert.Contains("ChgInputMode 2", NativeOut.Since(mark));
    }
}
