/*
 * Drives the login screen. When the screen appears it tries to restore a saved session; otherwise
 * it logs in with a username and password or through Facebook, then stores the session and
 * credentials for next time. OnViewAppearing reads the account saved under "Sellatix" by the
 * command from CreateWork. It either reuses that account's token or, when the token is older than
 * Config.TokenTime, decrypts the saved password and runs the command with "Simple". The command
 * logs in, checks payments, fetches a token and login information, sets the server session, saves
 * the account and makes the master page the main page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using RNCryptor;
using Xamarin.Auth;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Sellatix.Communication;
using Sellatix.Communication.Services.Account;
using Sellatix.Communication.Services.Login;
using Sellatix.Helpers;
using Sellatix.Settings;
using Config = Sellatix.Settings.Config;

namespace Sellatix.Mvvm
{
    internal class LoginViewModel : PageViewModel
    {
        /// <summary>
        /// Both start empty, not null; Password is also filled by OnViewAppearing from the
        /// decrypted saved password before an automatic login.
        /// </summary>
        private string _username = "";
        private string _password = "";

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        private ICommand _lostPassword;

        private bool _remember;

        public bool Remember
        {
            get { return _remember; }
            set { SetProperty(ref _remember, value); }
        }

        public ICommand NewAccount { get; protected set; }

        public LoginViewModel()
        {
            // Opens the new-account page as an animated modal on top of the login page.
            NewAccount = new Command(
                async () =>
                    await Navigation.PushModalAsync(
                        (Page)ViewFactory.CreatePage(typeof(NewAccountViewModel)), true));
        }

        public ICommand LostPassword
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                if (_lostPassword == null)
                {
                    _lostPassword = new Command(() =>
                        {
                            // Opens in the system browser the URL returned by GetEnumDescription
                            // for Config.WebUrl.RecuperaPwd.
                            Device.OpenUri(new Uri(Config.WebUrl.RecuperaPwd.GetEnumDescription()));
                        });
                }
                return _lostPassword;
            }
        }

        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();

            // Looks up the account that the CreateWork command saves under the same "Sellatix"
            // key; with none saved, the screen waits for manual input.
            var accounts = App.AccountManager.Get("Sellatix");
            if (accounts == null)
                return;

            Username = accounts.Username;

            try
            {
                IsWorking = true;

                // Reads the keys written by CreateWork: playerid, Token, Date and Pwd. An
                // exception here, such as a non-numeric playerid, goes to the empty catch below,
                // and finally still clears IsWorking.
                var playerId = int.Parse(accounts.Properties["playerid"]);
                var token = accounts.Properties["Token"];
                // Date is written with DateTime.Now.ToString() and parsed back with
                // Convert.ToDateTime, both in the current culture; a null Date counts as now, so
                // the token looks fresh.
                var date = accounts.Properties["Date"] != null
                    ? Convert.ToDateTime(accounts.Properties["Date"])
                    : DateTime.Now;

                // A token older than Config.TokenTime is not reused. The password is decrypted
                // with the same Config.Pwd_Key used to encrypt it, and a full "Simple" login runs
                // through a new command, which saves a fresh token and date.
                if (DateTime.Now.Subtract(date) > Config.TokenTime)
                {
                    var d = new Decryptor();

                    Password = d.Decrypt(accounts.Properties["Pwd"], Config.Pwd_Key);
                    CreateWork().Execute("Simple");
                }
                else
                {
                    // A recent token is checked by requesting login information; on success that
                    // information becomes the session without another login.
                    var request = new GetLoginInfoRequest(playerId, token);
                    var response = await App.Server.Execute<GetLoginInfoResponse>(request);

                    if (response.Error.Code != 0)
                    {
                        IsWorking = false;
                        UserDialogs.Instance.ShowError(response.Error.Message, 3000);

                    }
                    else
                    {
                        App.Server.SetSession(new Session
                        {
                            UserId = playerId,
                            Token = token,
                            LoginInformation = response.DataResponse
                        });

                        // The main page is replaced on the UI thread because this code resumes
                        // after an await.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage = ViewFactory.CreatePage(typeof(MasterPageViewModel)) as Page;
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsWorking = false;
            }
        }

        /// <summary>
        /// Turns the event-based OAuth2Authenticator into an awaitable task. The Completed handler
        /// fills a TaskCompletionSource, and the authenticator is sent on MessagingCenter under
        /// "Run" for a subscriber to present. A sign-in that is not authenticated yields null.
        /// </summary>
        private async Task<Account> GetOAuthToken()
        {
            var result = new TaskCompletionSource<AuthenticatorCompletedEventArgs>();

            var auth = new OAuth2Authenticator("YOUR_FACEBOOK_APP_ID", "", new Uri("https://m.facebook.com/dialog/oauth"),
                new Uri("http://www.facebook.com/connect/login_success.html"), null);

            auth.Completed += (sender, e) =>
            {
                // TrySetResult ignores a second completion instead of throwing.
                result.TrySetResult(e);
            };

			MessagingCenter.Send<OAuth2Authenticator>(auth, "Run");

            var loginResult = await result.Task;
            if (!loginResult.IsAuthenticated)
                return null;

            try
            {
                return loginResult.Account;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Signs in through Facebook, reads the user's id from the Graph "me" endpoint using the
        /// OAuth account, and sends that id and the access_token to the server. The loading dialog
        /// is hidden in every outcome, and exceptions pass to the caller's catch.
        /// </summary>
        private async Task<LoginResponse> DoFacebookLogin()
        {
            try
            {
                IsWorking = true;
                var account = await GetOAuthToken();

                var request = new OAuth2Request("GET", new Uri("https://graph.facebook.com/me"), null, account);
                var response = await request.GetResponseAsync();
                var facebookId = JObject.Parse(response.GetResponseText())["id"].ToString();

                var loginResponse = await App.Server.Execute<LoginResponse>(new FacebookLoginRequest()
                {
                    FacebookId = facebookId,
                    FacebookToken = account.Properties["access_token"]
                });
                return loginResponse;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Builds the login command, whose parameter picks the flow: "Simple" sends Username and
        /// Password, "Facebook" runs DoFacebookLogin, and any other value leaves response null and
        /// shows the connectivity message.
        /// </summary>
        protected override ICommand CreateWork()
        {
            return new Command<string>(async loginType =>
            {
                IsWorking = true;

                try
                {
                    LoginResponse response = null;

                    if (loginType == "Simple")
                    {
                        response =
                            await App.Server.Execute<LoginResponse>(new PlainLoginRequest
                            {
                                Username = Username,
                                Password = Password
                            });
                    }
                    else if (loginType == "Facebook")
                    {
                        response = await DoFacebookLogin();
                    }

					// A null response is reported as a connection problem.
					if (response == null)
					{
						IsWorking = false;
						UserDialogs.Instance.ShowError("Sei connesso ad internet?", 3000);
						return;	
					}

					if (response.HasError())
					{
						IsWorking = false;
						UserDialogs.Instance.ShowError("I dati inseriti non sono validi", 3000);
						return;	
					}

                    // When IsActive() returns true, the command stops here, before any token is
                    // requested or any session is set.
                    bool check = await new CheckPayments.HttpCall().IsActive();
                    if (check) return;

                    // The token is requested only after a valid login, using its PlayerId; the
                    // login information request below needs both.
                    var token = await App.Server.Execute<GetTokenResponse>(new GetTokenRequest(response.PlayerId));

                    if (token.Error.Code != 0)
                    {
                        IsWorking = false;

                        UserDialogs.Instance.ShowError(
                            token.Error.Message,
                            3000);
                    }
                    else
                    {
                        var loginInfo =
                            await
                                App.Server.Execute<GetLoginInfoResponse>(new GetLoginInfoRequest(response.PlayerId, token.DataResponse));
                        if (loginInfo.Error.Code != 0)
                        {
                            IsWorking = false;
                            UserDialogs.Instance.ShowError(loginInfo.Error.Message, 3000);
                            return;
                        }

                        App.Server.SetSession(new Session
                        {
                            UserId = response.PlayerId,
                            Token = token.DataResponse,
                            LoginInformation = loginInfo.DataResponse
                        });

                        // The saved account feeds OnViewAppearing next time: playerid and Token
                        // for reuse, Date for the age check, and Pwd encrypted for automatic
                        // re-login. The properties go on a fresh Account, so each key is added
                        // once.
                        var encryptor = new Encryptor();
                        var account = new Account(Username);
                        account.Properties.Add("playerid", response.PlayerId.ToString());
                        account.Properties.Add("Token", token.DataResponse);
                        account.Properties.Add("Date", DateTime.Now.ToString());
                        account.Properties.Add("Pwd", encryptor.Encrypt(Password, Config.Pwd_Key));

                        App.AccountManager.Save("Sellatix", account);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage = ViewFactory.CreatePage(typeof(MasterPageViewModel)) as Page;
                        });
                        IsWorking = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from DoFacebookLogin or the Graph call, shows a
                    // generic error and is passed to Report.
                    IsWorking = false;
                    UserDialogs.Instance.ShowError("Si è verificato un errore sconosciuto. Riprova in un secondo momento.", 3000);
                    ex.Report();
                }
            });
        }
    }
}
