// Stand-in for the Windows-only System.Speech assembly, which Mono lacks.
// KeySender constructs a SpeechSynthesizer only where the screen-reader library fails to start;
// the type must still resolve when KeySender.Initialize is compiled. It speaks nothing.
namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer
    {
        public SpeechSynthesizer()
        {
        }
    }
}
