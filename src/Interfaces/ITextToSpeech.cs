/*
 * Memberless interface; TextToSpeechImplementation implements it and adds no members.
 */
namespace tellaLor.Interfaces
{
    public interface ITextToSpeech
    {
    }
}
