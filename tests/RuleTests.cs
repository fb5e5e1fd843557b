/*
 * Checks the rules beneath the main window's work. These cover how a cell message maps mask bits
 * to dots, clears cells or draws the lower pair, how KeySender.CleanText rewrites text, and that
 * an uninitialised reader prints nothing.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>The rules beneath the main window's jobs.</summary>
public class RuleTests
{
    [Fact]
    public void DotMaskBitsMapLowestFirstAndCellMessagesReplaceOrClear()
    {
        Ui.Fresh();
        Ui.RunMain(form =>
        {
            int id = Launcher.Tracker.MessageId;
            for (int bit = 0; bit < 6; bit++)
            {
                // 1 << bit lights only the dot with that number, so bit 0 is dot 0 and bit 5 is
                // dot 5.
                Ui.Send(form, id, 2, 1 << bit);
                Assert.Equal(Enumerable.Range(0, 6).Select(d => d == bit), Enumerable.Range(0, 6).Select(d => Ui.Dot(form, 2, d)));
            }
            Ui.Send(form, id, 3, 0x3F);
            // A mask of 0 for cell 4 leaves cell 3 full, while a mask of 0 for cell 0 clears all
            // four cells.
            Ui.Send(form, id, 4, 0x00);
            Assert.True(Ui.Dot(form, 3, 5));
            Ui.Send(form, id, 0, 0x00);
            for (int cell = 0; cell < 4; cell++)
                Assert.DoesNotContain(Enumerable.Range(0, 6), d => Ui.Dot(form, cell, d));

            // 0xC0 holds bits 6 and 7, the lower pair; they are drawn only after comboBox5 is set
            // to index 1.
            Ui.Send(form, id, 1, 0xC0);
            Assert.False(Ui.Dot(form, 1, 6) || Ui.Dot(form, 1, 7));
            Ui.Find<ComboBox>(form, "comboBox5").SelectedIndex = 1;
            Ui.Send(form, id, 1, 0xC0);
            Assert.True(Ui.Dot(form, 1, 6) && Ui.Dot(form, 1, 7));
        });
    }

    [Fact]
    public void CleanTextWidensSymbolsAndDigitsAndDropsEqualsAndMinus()
    {
        // The outer spaces are trimmed, brackets, symbols and digits become full-width, "=" and
        // "-" are removed, and the letter x is kept.
        Assert.Equal("（１）［２］｛３｝＄＾＋．，４５６７８９０x", new KeySender().CleanText(" (1)[2]{3}$^+.,4567890=-x "));
    }

    [Fact]
    public void SpeakingWithoutAnInitialisedReaderSaysNothing()
    {
        KeySender sender = new KeySender();
        // Output mode 1 would read aloud, but a KeySender that was never initialised prints
        // nothing.
        sender.OutputMode = 1;
        long mark = NativeOut.Mark();
        sender.SayWithBraille("x");
        Assert.Equal("", NativeOut.Since(mark));
    }
}
