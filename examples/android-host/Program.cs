// The Android host's part: the system creates the app's activity, starts it, and runs the main thread's loop.
// The console is the phone's screen.
new Sellatix.Droid.MainActivity().Create(null);
Android.OS.Looper.Loop();
