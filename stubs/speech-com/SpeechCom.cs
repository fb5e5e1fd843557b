// Stand-in declarations of the speech COM server's interfaces that KeySender casts to, with only the
// members it calls. There is no COM here: nothing implements them, and KeySender reaches them only
// where the screen-reader library fails to start.
using System;

public interface ITalkerCom
{
    void cw();
}

public interface ISpeechVoice
{
    ISpeechObjectTokens GetVoices(string RequiredAttributes, string OptionalAttributes);
    int Speak(string Text, SpeechVoiceSpeakFlags Flags);
    void cv();
    ISpeechObjectToken Voice { set; }
}

public interface ISpeechObjectTokens
{
    int Count { get; }
    ISpeechObjectToken Item(int Index);
}

public interface ISpeechObjectToken
{
    string ra { get; }
}

[Flags]
public enum SpeechVoiceSpeakFlags
{
    SVSFlagsAsync = 1,
    SVSFPurgeBeforeSpeak = 2,
    SVSFIsXML = 8
}
