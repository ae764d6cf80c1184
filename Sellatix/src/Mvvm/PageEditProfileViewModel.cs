/*
 * Holds the settings form fields for two-way binding. Its work command sends the name, surname,
 * mobile number and password in an UpdateProfileRequest, using the current session's user id and
 * token. The result is shown as a success or error dialog. IsWorking is raised while the request
 * runs and is cleared afterwards, whatever the result.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Sellatix.Communication.Services.Profile;
using Xamarin.Forms;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// Settings form: sends the player's name, surname, mobile number and password to the
    /// profile update.
    /// </summary>
    class PageEditProfileViewModel : PageViewModel
    {
        string _nome;
        string _cognome;
        string _email;
        string _cellulare;
        string _password;

        public string Nome { get { return _nome; } set { SetProperty(ref _nome, value); } }
        public string Cognome { get { return _cognome; } set { SetProperty(ref _cognome, value); } }
        public string Email { get { return _email; } set { SetProperty(ref _email, value); } }
        public string Cellulare { get { return _cellulare; } set { SetProperty(ref _cellulare, value); } }
        public string Password { get { return _password; } set { SetProperty(ref _password, value); } }

        protected override ICommand CreateWork()
        {
            return new Command(async () =>
            {
                // This is raised before the await, so the page can show it is busy during the
                // request.
                IsWorking = true;
                try
                {
                    // The session's UserId and Token are read when the command runs, so a session
                    // must be set by then.
                    var response = await App.Server.Execute<UpdateProfileResponse>(new UpdateProfileRequest(App.Server.Session.UserId, App.Server.Session.Token)
                    {
                        Firstname = Nome,
                        Lastname = Cognome,
                        Cellular = Cellulare,
                        Password = Password
                    });
                    // A null reply is taken as no connection. A reply with an error shows the
                    // server's message. Each dialog lasts 3000 ms.
                    if (response == null)
                        UserDialogs.Instance.ShowError("Sei connesso ad internet?", 3000);
                    else if (response.HasError())
                        UserDialogs.Instance.ShowError(response.GetError().Message, 3000);
                    else
                        UserDialogs.Instance.ShowSuccess("Profilo aggiornato!", 3000);
                }
                catch (Exception)
                {
                    // Any exception gets the same generic message, and its details are dropped.
                    UserDialogs.Instance.ShowError("Si è verificato un errore sconosciuto. Riprova in un secondo momento", 3000);
                }
                finally
                {
                    // Runs on success and on failure, so the busy state never stays on.
                    IsWorking = false;
                }
            });
        }
    }
}
