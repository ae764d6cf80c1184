/*
 * Holds the registration form fields and sends them to the server when the inherited work command
 * runs. The command builds a RegisterRequest from the bound properties. It then shows either the
 * server errors joined together or a success message, and after the three-second success message
 * it closes the modal page. IsWorking stays set for the whole request and is cleared in every
 * outcome.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Sellatix.Communication.Services.Register;
using Xamarin.Forms;

namespace Sellatix.Mvvm
{
	class NewAccountViewModel : PageViewModel
	{
		string _nome;
		string _cognome;
		string _username;
		string _password;
		string _email;
		string _cellulare;
		bool _canRegister;

		public string Nome { get { return _nome; } set { this.SetProperty(ref _nome, value); } }
		public string Cognome { get { return _cognome; } set { this.SetProperty(ref _cognome, value); } }
		public string Username { get { return _username; } set { this.SetProperty(ref _username, value); } }
		public string Password { get { return _password; } set { this.SetProperty(ref _password, value); } }
		public string Email { get { return _email; } set { this.SetProperty(ref _email, value); } }
		public string Cellulare { get { return _cellulare; } set { this.SetProperty(ref _cellulare, value); } }
		public bool CanRegister { get { return _canRegister; } set { this.SetProperty(ref _canRegister, value); } }

		public bool CheckedRegolament { get { return !_canRegister; } }

		public NewAccountViewModel()
		{
		}

		protected override ICommand CreateWork()
		{
			return new Command(async () =>
            {
                this.IsWorking = true;
				try
				{
					// The single Password value fills both the password field and the confirmation
					// field of the request.
					RegisterRequest request = new RegisterRequest()
					{
						name = Nome,
						cellular = Cellulare,
						email = Email,
						firstname = Nome,
						lastname = Cognome,
						username = Username,
						password = Password,
						password_confirmation = Password
					};
					var response = await App.Server.Execute<RegisterResponse>(request);
					if (response.HasError())
					{
						var errors = "";
						// Each error's Value becomes one line, and Trim drops the final newline,
						// so errors "a" and "b" show as "a\nb".
						foreach (var v in response.ListErrors())
						{
							errors += v.Value + "\n";
						}
						UserDialogs.Instance.ShowError(errors.Trim(), 3000);
						return;
					}
					UserDialogs.Instance.ShowSuccess("Registrazione completata!", 3000);
					// Waits as long as the success message stays on screen before popping the
					// modal page.
					await Task.Delay(3000);
					await Navigation.PopModalAsync(true);
				}
				catch (Exception)
				{
					UserDialogs.Instance.ShowError("Si è verificato un errore sconosciuto. Riprova in un secondo momento", 3000);
				}
				finally
				{
					this.IsWorking = false;
				}
			});
		}
	}
}
