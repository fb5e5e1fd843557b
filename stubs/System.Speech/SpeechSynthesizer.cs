// Stand-in for the Windows-only System.Speech assembly, which Mono lacks.
// KeySender constructs a SpeechSynthesizer only where the screen-reader library fails to start,
// and disposes it when it releases its speech; the type must still resolve when KeySender is
// compiled. It speaks nothing and holds nothing.
namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : IDisposable
    {
        public SpeechSynthesizer()
        {
        }

        public void Dispose()
        {
        }
    }
}
