// Stand-in for the Acr.UserDialogs library: only the members Sellatix calls.
// The host's screen is the console: messages are printed, answers are read as one line from Console.In.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleUserDialogs();
    }

    public interface IUserDialogs
    {
        void ShowError(string message, int timeoutMillis);

        void ShowSuccess(string message, int timeoutMillis);

        void ShowLoading(string title);

        void HideLoading();

        Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText);

        Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons);

        Task<PromptResult> PromptAsync(string message, string title, string okText, string cancelText, string placeholder, InputType inputType);
    }

    public enum InputType
    {
        Default,
        DecimalNumber
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    /// <summary>
    /// Dialogs on the console. A question lists its choices numbered; the answer line may be the
    /// number or the choice's text. An empty line, no line, 0 or an unknown answer is a cancel.
    /// </summary>
    internal class ConsoleUserDialogs : IUserDialogs
    {
        /// <summary>
        /// timeoutMillis is ignored and the message is printed once; Acr.UserDialogs shows it on
        /// screen and hides it after that time.
        /// </summary>
        public void ShowError(string message, int timeoutMillis)
        {
            Console.WriteLine("[ERRORE] " + message);
        }

        public void ShowSuccess(string message, int timeoutMillis)
        {
            Console.WriteLine("[OK] " + message);
        }

        public void ShowLoading(string title)
        {
            Console.WriteLine(title);
        }

        /// <summary>
        /// Does nothing, because ShowLoading only prints; Acr.UserDialogs closes its loading dialog
        /// here.
        /// </summary>
        public void HideLoading()
        {
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            Console.WriteLine(string.IsNullOrEmpty(title) ? message : title + ": " + message);
            Console.WriteLine("  1) " + okText);
            Console.WriteLine("  0) " + cancelText);
            var answer = ReadAnswer();
            return Task.FromResult(answer == "1" || answer == okText);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            var choices = new System.Collections.Generic.List<string>(buttons ?? new string[0]);
            if (destructive != null)
            {
                choices.Add(destructive);
            }

            Console.WriteLine(title);
            for (var i = 0; i < choices.Count; i++)
            {
                Console.WriteLine("  " + (i + 1) + ") " + choices[i]);
            }
            Console.WriteLine("  0) " + cancel);

            var answer = ReadAnswer();
            int number;
            if (int.TryParse(answer, out number) && number >= 1 && number <= choices.Count)
            {
                return Task.FromResult(choices[number - 1]);
            }
            if (answer != "" && choices.Contains(answer))
            {
                return Task.FromResult(answer);
            }
            return Task.FromResult(cancel);
        }

        public Task<PromptResult> PromptAsync(string message, string title, string okText, string cancelText, string placeholder, InputType inputType)
        {
            Console.WriteLine(string.IsNullOrEmpty(title) ? message : title + ": " + message);
            Console.WriteLine("  [" + placeholder + "]");
            var answer = ReadAnswer();
            return Task.FromResult(new PromptResult(answer != "", answer));
        }

        private static string ReadAnswer()
        {
            var line = Console.In.ReadLine();
            return line == null ? "" : line.Trim();
        }
    }
}
