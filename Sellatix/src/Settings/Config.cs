/*
 * Holds app-wide static settings: platform-dependent identifiers, shared colours, timing values,
 * and enums whose Description attributes carry route paths, addresses or slugs, some with Title
 * labels too. Other code reads the fields directly; ContentWidth and ContentHeigth are rewritten
 * by BasePage whenever a page appears.
 */
using System;
using System.ComponentModel;
using Sellatix.Helpers;
using Xamarin.Forms;

namespace Sellatix.Settings
{
    public static class Config
    {
        /// <summary>
        /// Both expression-bodied properties re-check Device.OS on every read, so any platform
        /// other than iOS gets the Android value.
        /// </summary>
        public static string Hockey_App_Id => Device.OS == TargetPlatform.iOS ? "YOUR_HOCKEYAPP_IOS_APP_ID" : "YOUR_HOCKEYAPP_ANDROID_APP_ID";
        public static string AppType => Device.OS == TargetPlatform.iOS ? "iOS" : "Android";


        public static string AppName = "Sellatix";

        /// <summary>
        /// Stays zero until a BasePage has appeared and stored its measured content size.
        /// </summary>
        public static double ContentWidth;

        public static double ContentHeigth;

        public static string Pwd_Key = "YOUR_PASSWORD_KEY";

        public static TimeSpan TokenTime = new TimeSpan(0, 50, 0);

        /// <summary>
        /// Defaults to WebUrl.Home, the zero member, until something assigns it.
        /// </summary>
        public static WebUrl UrlAppo;

        /// <summary>
        /// The first six members hold relative paths starting with a slash and the last four hold
        /// full addresses. Only five members carry a Title, so GoldenGoal and the four address
        /// members have none to read.
        /// </summary>
        public enum WebUrl
        {
            [Title("SELLATIX")]
            [Description("/content")]
            Home = 0,
            [Title("RISULTATI")]
            [Description("/profile/risultati")]
            Risultati = 1,
            [Title("NOTIFICHE")]
            [Description("/content/notifications")]
            Notifiche = 2,
            [Title("SEGUI I TUOI AMICI")]
            [Description("/profile/segui-amici")]
            SeguiAmici = 3,
            [Description("/coupons/getgoldengoal")]
            GoldenGoal = 4,
            [Title("INVITA AMICI")]
            [Description("/member/addfriends")]
            AggiugiAmici = 5,
            [Description("https://www.portal.example/page/regolamento")]
            Regolamento = 6,
            [Description("https://www.iubenda.com/privacy-policy/834395/full-legal?ifr=true&height=575")]
            Termini = 7,
            [Description("https://www.portal.example/page/contact")]
            Assistenza = 8,
            [Description("https://www.portal.example/password/email ")]
            RecuperaPwd = 9
        }

        public static string UrlImage = "https://coupons.portal.example/img/teams/";

        public static Color WhiteColor = Color.White;

        public static Color GrayColor = Color.FromHex("#576366");

        public static Color BlueColor = Color.FromHex("#002f5d");

        public static Color BluePurpleColor = Color.FromHex("#242540");

        /// <summary>
        /// Same hex value as BlueColor, kept in string form.
        /// </summary>
        public static string BlueColorstring = "#002f5d";

        /// <summary>
        /// BlueColor with its alpha multiplied by 0.8, keeping 80% of its opacity; this relies on
        /// BlueColor being set first, which C# guarantees because static field initializers run in
        /// textual order.
        /// </summary>
        public static Color BlueOpacityColor = BlueColor.MultiplyAlpha(0.8);

        public static Color RedColor = Color.FromHex("#a94442");

        public static Color YellowColor = Color.FromHex("#f6de54");

        public static Color GreenColor = Color.FromHex("#84ac15");

        public static Color HeaderGrayColor = Color.FromHex("#f5f5f5");

        public static Color BlueDarkColor = Color.FromHex("#0d2136");

        public static string BlueDarkColoString = "#0d2136";

        public static Color PurpleColor = Color.FromHex("#b91e77");

        public static Color FpBoxNotSelected = Color.FromHex("#012b55");

        public static Color FpBoxSelected = Color.Black;


        public static double WaitSecondsForTask = 8;

        public static string Loading = "Attendere ...";

        /// <summary>
        /// These four enums each pair members with Description strings; being separate types, a
        /// FantaBetting value cannot be passed where a SellaTix one is expected without a cast.
        /// </summary>
        public enum TypeRiepilogoFantaBetting
        {
            [Description("Puntata")]
            Puntata = 0,
            [Description("Bancata")]
            Bancata = 1
        }

        public enum TypeRiepilogoSellaTix
        {
            [Description("Schedina")]
            Schedina = 0
        }

        public enum SlugRiepilogoFantaBetting
        {
            [Description("betting-bankroll")]
            Bettingbankroll = 0,
            [Description("active-play")]
            Activeplay = 1
        }

        public enum SlugRiepilogoSellaTix
        {
            [Description("played-lists")]
            Playedlists = 0
        }

    }
}
