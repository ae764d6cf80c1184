using Android.OS;
using SimpleAudioForms;
using SimpleAudioForms.Droid;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace Sellatix.Droid
{
    /// <summary>
    /// The app's start on Android.
    /// </summary>
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);

            DependencyService.Register<IAudio, AudioService>();
            Resolver.Register<IDevice>(new AndroidDevice());

            // LoginViewModel sends "Run" with the Facebook authenticator for the platform to show.
            MessagingCenter.Subscribe<OAuth2Authenticator>(this, "Run", authenticator => authenticator.Present());

            LoadApplication(new App());
        }
    }
}
