// Stand-in declarations of the speech COM server's interfaces that KeySender casts to, with only the
// members it calls. There is no COM here: nothing implements them, and KeySender reaches them only
// where the screen-reader library fails to start.
using System;

public interface ITalkerCom
{
    void cw();
}

public interface ISpeechTalker
{
    VoiceList cv(string RequiredAttributes, string OptionalAttributes);
    int cv(string Text, SpeechFlags Flags);
    void cv();
    VoiceToken qz { set; }
}

public interface VoiceList
{
    int rb { get; }
    VoiceToken qa(int Index);
}

public interface VoiceToken
{
    string ra { get; }
}

[Flags]
public enum SpeechFlags
{
    SVSFlagsAsync = 1,
    SVSFPurgeBeforeSpeak = 2,
    SVSFIsXML = 8
}
