/*
 * Declares a single call to play a navigation sound, returning a bool.
 */
namespace SimpleAudioForms
{
    public interface IAudio
    {
        bool PlayNavSound();
    }
}
