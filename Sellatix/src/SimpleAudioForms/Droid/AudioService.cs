/*
 * Android implementation of the shared IAudio interface; PlayNavSound returns true when its try
 * block completes and false if anything inside it throws.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using SimpleAudioForms.Droid;
using Xamarin.Forms;

namespace SimpleAudioForms.Droid
{
    public class AudioService : IAudio
    {
        MediaPlayer _mediaPlayer;
        public AudioService() { }

        public bool PlayNavSound()
        {
            try
            {


                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
