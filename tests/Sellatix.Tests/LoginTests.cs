/*
 * Tests the login page and the account it saves. The cases are a fresh launch, a login that stores
 * the session and the encrypted password, error messages for a wrong password and for the other
 * login kinds, and a restart that restores a saved session or logs in again when the saved date is
 * old. Password recovery, registration and profile editing are tested too. Messages and opened
 * addresses are read from the console output that AppHost captures. ShowLoginPage deletes the
 * saved account first, so no restore runs, and gives the new page's view model.
 */
using System;
using System.Linq;
using RNCryptor;
using Sellatix.Communication.Services.Profile;
using Sellatix.Mvvm;
using Sellatix.Pages;
using Xamarin.Auth;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Xunit;
using Config = Sellatix.Settings.Config;

namespace Sellatix.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// The 500 ms pump lets the page's appearing work end before the test fills in the fields,
        /// as in AppHost.Login.
        /// </summary>
        static LoginViewModel ShowLoginPage()
        {
            AppHost.Start();
            App.AccountManager.Delete("Sellatix");
            Application.Current.MainPage = ViewFactory.CreatePage(typeof(LoginViewModel)) as Page;
            AppHost.WaitFor(() => false, 500);
            return (LoginViewModel)Application.Current.MainPage.BindingContext;
        }

        [Fact]
        public void StartShowsAnEmptyLoginPage()
        {
            AppHost.Start();
            App.AccountManager.Delete("Sellatix");

            // Without a saved account a new launch must show the login page with empty fields.
            AppHost.Restart();

            var vm = (LoginViewModel)Application.Current.MainPage.BindingContext;
            Assert.IsType<SketchLoginPage>(Application.Current.MainPage);
            Assert.Equal("", vm.Username);
            Assert.Equal("", vm.Password);
        }

        [Fact]
        public void LoginOpensTheMasterPageAndSavesTheAccount()
        {
            AppHost.Login("mario", "mario123");

            var account = App.AccountManager.Get("Sellatix");
            // mario is user 1 on the server.
            Assert.Equal(1, App.Server.Session.UserId);
            Assert.False(string.IsNullOrEmpty(App.Server.Session.Token));
            Assert.Equal("mario", App.Server.Session.LoginInformation.Nickname, ignoreCase: true);
            Assert.Equal("mario", account.Username);
            Assert.Equal(App.Server.Session.Token, account.Properties["Token"]);
            // The saved password is encrypted with Config.Pwd_Key and must decrypt back to the one
            // typed.
            Assert.Equal("mario123", new Decryptor().Decrypt(account.Properties["Pwd"], Config.Pwd_Key));
        }

        [Fact]
        public void WrongPasswordOrNoReplyShowsItsMessage()
        {
            var vm = ShowLoginPage();
            vm.Username = "mario";
            vm.Password = "sbagliata";

            // The argument picks the login kind. "Simple" with a wrong password must give the
            // invalid-data message. "Altro" is expected to end with the connection message.
            vm.DoWork.Execute("Simple");
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("I dati inseriti non sono validi")));
            vm.DoWork.Execute("Altro");
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("Sei connesso ad internet?")));

            Assert.IsType<SketchLoginPage>(Application.Current.MainPage);
            Assert.False(vm.IsWorking);
        }

        [Fact]
        public void SavedAccountRestoresTheSessionOrLogsInAgain()
        {
            AppHost.Login("mario", "mario123");
            var token = App.Server.Session.Token;
            var account = App.AccountManager.Get("Sellatix");

            // A fresh saved account must restore the same token, with no new login.
            AppHost.Restart();
            Assert.True(AppHost.WaitFor(() => Application.Current.MainPage is MasterPage));
            Assert.Equal(token, App.Server.Session.Token);

            // Moving the saved date two hours back makes the next launch log in again. That gives
            // a new token and a new saved date.
            account.Properties["Date"] = DateTime.Now.AddHours(-2).ToString();
            App.AccountManager.Save("Sellatix", account);
            AppHost.Restart();
            Assert.True(AppHost.WaitFor(() => Application.Current.MainPage is MasterPage));
            Assert.NotEqual(token, App.Server.Session.Token);
            Assert.NotEqual(account.Properties["Date"], App.AccountManager.Get("Sellatix").Properties["Date"]);
        }

        [Fact]
        public void CancelledFacebookSignInShowsAnErrorAndEndsTheBusyState()
        {
            var vm = ShowLoginPage();

            vm.DoWork.Execute("Facebook");

            // A Facebook sign-in that gets no result must report the unknown error and clear
            // IsWorking.
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("Si è verificato un errore sconosciuto")));
            Assert.False(vm.IsWorking);
            Assert.IsType<SketchLoginPage>(Application.Current.MainPage);
        }

        [Fact]
        public void LostPasswordOpensTheRecoveryAddress()
        {
            var vm = ShowLoginPage();

            vm.LostPassword.Execute(null);

            // Opened addresses are written to the console, so the recovery address shows up in the
            // output.
            Assert.Contains("https://www.portal.example/password/email", AppHost.Output);
        }

        [Fact]
        public void RegistrationShowsFieldErrorsThenCreatesTheAccount()
        {
            var vm = ShowLoginPage();
            vm.NewAccount.Execute(null);
            Assert.True(AppHost.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is PageNewAccount));
            var form = (NewAccountViewModel)Application.Current.MainPage.Navigation.ModalStack.Last().BindingContext;
            // Ticks modulo 100000 gives a username that is most likely unused.
            var username = "utente" + DateTime.Now.Ticks % 100000;

            form.Username = "mario";
            form.DoWork.Execute(null);
            // With only a username already taken, the three field errors are expected in one
            // message, separated by newlines.
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("[ERRORE] Il nome è obbligatorio\nUsername già in uso\nIndirizzo email non valido")));
            form.Nome = "Anna";
            // Not a surname that the member search test looks for.
            form.Cognome = "Verdi";
            form.Email = username + "@mail.example";
            form.Cellulare = "3331234567";
            form.Username = username;
            form.Password = "segreta1";
            form.DoWork.Execute(null);

            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("Registrazione completata!")));
            Assert.True(AppHost.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.Count == 0));
            // Logging in with the new account proves the registration stored it.
            AppHost.Login(username, "segreta1");
        }

        [Fact]
        public void EditProfileSendsTheUpdateAndShowsErrors()
        {
            AppHost.Login("luigi", "luigi123");
            // The page is created but never shown; only its view model is used.
            var page = (Page)ViewFactory.CreatePage(typeof(PageEditProfileViewModel));
            var vm = (PageEditProfileViewModel)page.BindingContext;
            // The suffix from Ticks changes the first name on each run, so the check below cannot
            // pass on an earlier run's value.
            var name = "Luigi" + DateTime.Now.Ticks % 1000;
            vm.Nome = name;
            vm.Password = "abc";

            vm.DoWork.Execute(null);
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("Password troppo corta") && !vm.IsWorking));
            // With no password given, the update is expected to leave the password alone and
            // succeed.
            vm.Password = null;
            vm.DoWork.Execute(null);

            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("Profilo aggiornato!")));
            // User id 2 is luigi, who is logged in.
            var stored = AppHost.Await(App.Server.Execute<UpdateProfileResponse>(new UpdateProfileRequest(2, App.Server.Session.Token)));
            Assert.Equal(name, stored.DataResponse.firstname);
        }
    }
}
