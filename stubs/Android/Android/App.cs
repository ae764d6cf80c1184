// Stand-in for the Android platform (Android.App): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Content.Context
    {
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        /// <summary>What the system does to start the activity: calls its OnCreate (the host calls this).</summary>
        public void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }
}
