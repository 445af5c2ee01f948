/*
 * Empty implementation of ITextToSpeech, an interface that declares no members.
 */
using tellaLor.Interfaces;

namespace tellaLor.Droid.DependencyServices
{
    public class TextToSpeechImplementation : ITextToSpeech
    {
    }
}
