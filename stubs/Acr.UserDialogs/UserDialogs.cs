// Stand-in for the Acr.UserDialogs package (not served here): the dialogs of the console
// platform's text screen. Each dialog is a line on standard output; a prompt reads its answer
// from the next line of standard input.
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType { None, Clear, Black, Gradient }

    public enum InputType { Default }

    public enum ToastPosition { Top, Bottom }

    public class PromptConfig
    {
        public InputType InputType { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string value)
        {
            Ok = ok;
            Value = value;
        }

        public bool Ok { get; }
        public string Value { get; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public ToastPosition Position { get; set; }

        // A toast on the text screen is a line: it has no duration or colour.
        public ToastConfig SetDuration(int millis) => this;

        public ToastConfig SetBackgroundColor(Color color) => this;
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        bool isLoading;

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Console.WriteLine($"[alert] {title}: {message}");
            return new Closer(null);
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public IDisposable Toast(ToastConfig config)
        {
            Console.WriteLine($"[toast] {config.Message}");
            return new Closer(null);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            isLoading = true;
            Console.WriteLine($"[loading] {title}");
        }

        public void HideLoading()
        {
            // A phone hides an overlay that is not showing without a trace, so only a shown one
            // prints.
            if (isLoading)
            {
                isLoading = false;
                Console.WriteLine("[loading hidden]");
            }
        }

        public IDisposable Loading(string title, Action onCancel, string cancelText, bool show, MaskType? maskType)
        {
            if (show)
                ShowLoading(title, maskType);
            return new Closer(HideLoading);
        }

        /// <summary>
        /// Prints the title and the current text, then takes the next input line as the answer; an
        /// empty line, or the end of input, cancels.
        /// </summary>
        public Task<PromptResult> PromptAsync(PromptConfig config)
        {
            Console.WriteLine($"[prompt] {config.Title}: {config.Text}");
            string answer = Console.In.ReadLine();
            if (Console.IsInputRedirected)
                Console.WriteLine($"> {answer}");
            bool ok = !string.IsNullOrEmpty(answer);
            return Task.FromResult(new PromptResult(ok, ok ? answer : config.Text));
        }

        class Closer : IDisposable
        {
            readonly Action close;

            public Closer(Action close)
            {
                this.close = close;
            }

            public void Dispose()
            {
                close?.Invoke();
            }
        }
    }
}
