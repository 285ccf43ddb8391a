// Stand-in for the Xamarin.CommunityToolkit package (not served here): the behaviour that runs a
// command once the user has stopped typing in an input view.
using System;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Behaviors")]

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>
    /// When the text of the view has not changed for StoppedTypingTimeThreshold ms and has at
    /// least MinimumLengthThreshold characters, Command runs with the text. The behaviour takes the
    /// view's BindingContext, so its Command can be bound.
    /// </summary>
    public class UserStoppedTypingBehavior : Behavior<InputView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UserStoppedTypingBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public int StoppedTypingTimeThreshold { get; set; } = 1000;

        public int MinimumLengthThreshold { get; set; }

        public bool ShouldDismissKeyboardAutomatically { get; set; }

        InputView view;
        int typingCount;

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            bindable.TextChanged -= OnTextChanged;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = view.BindingContext;
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change starts a new wait; only the wait of the last change runs the command.
            int thisChange = Interlocked.Increment(ref typingCount);
            Device.StartTimer(TimeSpan.FromMilliseconds(StoppedTypingTimeThreshold), () =>
            {
                string text = view?.Text;
                if (thisChange == typingCount && text != null && text.Length >= MinimumLengthThreshold && Command?.CanExecute(text) == true)
                {
                    if (ShouldDismissKeyboardAutomatically)
                        view.Unfocus();
                    Command.Execute(text);
                }
                return false;
            });
        }
    }
}
