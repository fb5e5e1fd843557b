/*
 * Routes text to one of two speech back ends, or to the clipboard, according to OutputMode.
 * Initialize first tries the native reader library with an ini file, which sets readerReady and a
 * state code from GetReader. Only if that fails does it create a COM talker and set the state to
 * DefaultState. Speak cleans the text and sends it to the ready back end, while the Is/Can methods
 * classify currentState against the public state constants. ReleaseAll and StopOutput tear down or
 * silence both back ends, and most native or COM failures are swallowed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;

internal sealed class KeySender
{
    private SpeechSynthesizer synthesizer;
    private ITalkerCom talker;
    /// <summary>
    /// This stays at zero, so a currentState of 0 counts as unsupported in CanInterrupt, IsBusy and
    /// IsOutputRedirected.
    /// </summary>
    public int StateUnsupported;
    /// <summary>
    /// 0 silences Speak entirely, and 2 sends text to the clipboard instead and makes
    /// IsOutputRedirected true. Any other value speaks through the ready back end.
    /// </summary>
    public int OutputMode;
    private bool readerReady;
    private bool talkerReady;
    private object syncRoot;

    public int StateSpeaking = 1;
    public int StateBusy = 2;
    public int StateIdle = 3;
    public int StateError = 4;
    public int StateMuted = 5;
    public int StateStopped = 6;
    public int StateSpeech = 7;
    public int StateBraille = 8;
    public int DefaultState = 10;
    /// <summary>
    /// -1 means no back end has reported a state. Initialize resets it to -1 before trying the
    /// reader, and IsActive tests for it.
    /// </summary>
    public int currentState = -1;

    #region[YamTalker]

    [DllImport("YamTalker.dll", CharSet = CharSet.Unicode)]
    private static extern bool Init(string iniFilename);

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void Release();

    [DllImport("YamTalker.dll", CharSet = CharSet.Unicode)]
    private static extern void ReadMessage(string sMessage);


    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void BrailMessage(string sMessage);

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void StopMessage();

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int GetReader();

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool ChkReadWhile();

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool SetTalker(string ReaderFile, string TalkerFile);

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool ChkPcTalker();

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool ChkXPReader();

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool ChkFocusTalk();

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool ChkCatWalk();

    [DllImport("YamTalker.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool ChkNVDA();

    #endregion[YamTalker]

    public KeySender()
    {
    }

    /// <summary>
    /// With the reader, only the speaking and busy states count. With the COM talker the result is
    /// just whether it was created, so it stays true while the talker exists.
    /// </summary>
    public bool IsSpeaking()
    {
        if (readerReady)
        {
            if (currentState == StateSpeaking)
            {
                return true;
            }

            if (currentState == StateBusy)
            {
                return true;
            }

            return false;
        }
        else
        {
            return talkerReady;
        }
    }

    public void InitializeDefault()
    {
        Initialize(String.Empty);
    }

    /// <summary>
    /// An empty ReaderFile calls Init with the ini alone, and a non-empty one passes both to
    /// SetTalker. Example: a failed reader start leaves readerReady false, so the COM path runs and
    /// currentState becomes 10.
    /// </summary>
    public void Initialize(string ReaderFile)
    {
        // A reader that is already up is kept. A COM talker alone does not prevent
        // re-initialisation, which releases it and tries the reader again.
        if (readerReady)
        {
            return;
        }

        syncRoot = new object();

        // Stopping and releasing first means a repeated call does not leave an earlier talker or
        // synthesizer alive beside the new ones.
        StopOutput();

        ReleaseAll();

        try
        {
            currentState = -1;

            if (ReaderFile != String.Empty)
            {
                readerReady = SetTalker(@"Include\YamReader.ini", ReaderFile);
            }
            else
            {
                readerReady = Init(@"Include\YamReader.ini");
            }

            // The value from GetReader becomes currentState, and the Is/Can methods compare it
            // against the state constants.
            currentState = GetReader();
        }
        catch
        {
        }

        // Success with the reader skips creating the synthesizer and the COM talker.
        if (readerReady)
        {
            return;
        }

        try
        {
            synthesizer = new SpeechSynthesizer();

            talker = (ITalkerCom)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(@"{22b6f1e7-321c-49e3-94cf-f60e16cab530}")));

            // This is set before the voice search, so a failure while enumerating voices still
            // leaves the talker usable with its default voice.
            talkerReady = true;

            currentState = DefaultState;

            ISpeechObjectTokens voices = ((ISpeechVoice)talker).GetVoices(String.Empty, String.Empty);

            // Every matching voice token is assigned in turn, so the last one whose ra contains
            // the fixed substring wins. If none match, the default voice is kept.
            for (int i = 0; i < voices.Count; i++)
            {
                if (voices.Item(i).ra.IndexOf("Vince") >= 0)
                {
                    ((ISpeechVoice)talker).Voice = voices.Item(i);
                }
            }

            Application.DoEvents();
        }
        catch (Exception)
        {
        }
    }

    public void ReleaseCom()
    {
        if (talkerReady)
        {
            try
            {
                talker.cw();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Only -1 counts as inactive; any state code, including 0, counts as active.
    /// </summary>
    public bool IsActive()
    {
        if (currentState == -1)
        {
            return false;
        }

        return true;
    }

    public bool CanInterrupt()
    {
        if (currentState == StateMuted)
        {
            return false;
        }

        if (currentState == StateSpeech)
        {
            return false;
        }

        if (currentState == StateUnsupported)
        {
            return false;
        }

        return true;
    }

    public bool IsBusy()
    {
        if (currentState == StateSpeech)
        {
            return true;
        }

        if (currentState == StateMuted)
        {
            return true;
        }

        if (currentState == StateBraille)
        {
            return true;
        }

        if (currentState == StateUnsupported)
        {
            return true;
        }

        return false;
    }

    public bool CanSpeak()
    {
        if (currentState == StateBraille)
        {
            return false;
        }

        if (currentState == StateMuted)
        {
            return false;
        }

        return true;
    }

    public bool IsSpeechState()
    {
        if (currentState == StateSpeech)
        {
            return true;
        }

        return false;
    }

    public bool IsOutputRedirected()
    {
        if (OutputMode == 2)
        {
            return true;
        }

        if (currentState == StateUnsupported)
        {
            return true;
        }

        if (currentState == StateBraille)
        {
            return true;
        }

        if (currentState == StateSpeech)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// These probes return false while the reader is up and query the native library only
    /// otherwise. The Enabled variants query it unconditionally.
    /// </summary>
    public bool CheckPcTalker()
    {
        if (readerReady)
        {
            return false;
        }

        return ChkPcTalker();
    }

    public bool CheckXpReader()
    {
        if (readerReady)
        {
            return false;
        }

        return ChkXPReader();
    }

    public bool IsFocusTalkReady()
    {
        if (readerReady)
        {
            return false;
        }

        return ChkFocusTalk();
    }

    public bool IsFocusTalkEnabled()
    {
        return ChkFocusTalk();
    }

    public bool IsCatWalkReady()
    {
        if (readerReady)
        {
            return false;
        }

        return ChkCatWalk();
    }

    public bool IsCatWalkEnabled()
    {
        return ChkCatWalk();
    }

    public bool IsNvdaReady()
    {
        if (readerReady)
        {
            return false;
        }

        return ChkNVDA();
    }

    public bool IsNvdaEnabled()
    {
        return ChkNVDA();
    }

    /// <summary>
    /// Swaps ASCII brackets, $, ^, +, period, comma and digits for their full-width forms, removes
    /// every = and -, then trims. Example: " (a-1) " becomes "（a１）".
    /// </summary>
    public string CleanText(string Buf)
    {
        Buf = Buf.Replace("(", "（");
        Buf = Buf.Replace(")", "）");
        Buf = Buf.Replace("[", "［");
        Buf = Buf.Replace("]", "］");
        Buf = Buf.Replace("{", "｛");
        Buf = Buf.Replace("}", "｝");
        Buf = Buf.Replace("$", "＄");
        Buf = Buf.Replace("^", "＾");
        Buf = Buf.Replace("+", "＋");
        Buf = Buf.Replace(".", "．");
        Buf = Buf.Replace(",", "，");
        Buf = Buf.Replace("1", "１");
        Buf = Buf.Replace("2", "２");
        Buf = Buf.Replace("3", "３");
        Buf = Buf.Replace("4", "４");
        Buf = Buf.Replace("5", "５");
        Buf = Buf.Replace("6", "６");
        Buf = Buf.Replace("7", "７");
        Buf = Buf.Replace("8", "８");
        Buf = Buf.Replace("9", "９");
        Buf = Buf.Replace("0", "０");
        Buf = Buf.Replace("=", string.Empty);
        Buf = Buf.Replace("-", string.Empty);
        Buf = Buf.Trim();

        return Buf;
    }

    public void SayWithBraille(string Buf)
    {
        Speak(Buf, true);
    }

    public void SayWithoutBraille(string Buf)
    {
        Speak(Buf, false);
    }

    private void Speak(string Buf, bool withBraille)
    {
        if (OutputMode == 0)
        {
            return;
        }

        // Clipboard mode copies the raw text, before CleanText, and returns. A clipboard failure
        // is ignored.
        if (OutputMode == 2)
        {
            try
            {
                Clipboard.SetText(Buf);
            }
            catch (Exception)
            {
            }

            return;
        }

        if (!readerReady && !talkerReady)
        {
            return;
        }

        Buf = CleanText(Buf);

        // The talker gets XML-escaped text because SVSFIsXML makes it parse markup. The purge flag
        // drops anything still queued, and the async flag returns at once.
        if (talkerReady)
        {
            try
            {
                ((ISpeechVoice)talker).Speak(System.Security.SecurityElement.Escape(Buf), SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsXML);
            }
            catch (Exception)
            {
            }
        }

        if (readerReady)
        {
            try
            {
                // Any current reading is stopped first. Text left empty after trimming stops the
                // reader without reading anything new.
                StopMessage();

                if (Buf.Length > 0)
                {
                    ReadMessage(Buf);
                }

                if (withBraille)
                {
                    BrailleText(Buf);
                }
            }
            catch
            {
            }
        }
    }

    public void BrailleText(string Buf)
    {
        // Braille output needs both the braille state and a ready reader; otherwise the call does
        // nothing. The text is cleaned again because this public method may receive raw text.
        if (currentState == StateBraille && readerReady)
        {
            Buf = CleanText(Buf);

            try
            {
                BrailMessage(Buf);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Sends a fixed string of underscores under the same conditions as BrailleText.
    /// </summary>
    public void StopBraille()
    {
        if (currentState == StateBraille && readerReady)
        {
            try
            {
                BrailMessage("_______");
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Each back end is released only if it was marked ready, but both flags are cleared at the end
    /// even if a release threw.
    /// </summary>
    public void ReleaseAll()
    {
        if (readerReady)
        {
            try
            {
                Release();
            }
            catch
            {
            }
        }

        if (talkerReady)
        {
            try
            {
                ((ISpeechVoice)talker).cv();

                talker = null;
            }
            catch
            {
            }
        }

        if (synthesizer != null)
        {
            synthesizer.Dispose();
            synthesizer = null;
        }

        talkerReady = false;
        readerReady = false;
    }

    /// <summary>
    /// Silences output without releasing anything. The reader gets StopMessage, and the talker gets
    /// an empty async purge-before-speak, which drops its queued speech.
    /// </summary>
    public void StopOutput()
    {
        if (readerReady)
        {
            try
            {
                StopMessage();
            }
            catch
            {
            }
        }

        if (talkerReady)
        {
            try
            {
                ((ISpeechVoice)talker).Speak(String.Empty, SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsXML);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Returns false both when the reader is not ready and when the native call throws.
    /// </summary>
    public bool CheckReadWhile()
    {
        if (readerReady)
        {
            try
            {
                return ChkReadWhile();
            }
            catch
            {
            }
        }

        return false;
    }
}
