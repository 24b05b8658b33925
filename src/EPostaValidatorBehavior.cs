/*
 * Checks an Entry's text against an email regular expression and exposes the result as a read-only
 * bindable IsValid flag. On attach, any existing text is checked once and the TextChanged handler
 * is subscribed. After that, every text change re-runs the case-insensitive match with a 250 ms
 * timeout. Detaching removes the handler.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class EPostaValidatorBehavior : Behavior<Entry>
    {
        const string emailRegex = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
            @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        /// <summary>
        /// Only this class holds the key and can set IsValid; bindings read it through
        /// IsValidProperty.
        /// </summary>
        static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(EPostaValidatorBehavior), false);
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            Entry entry = bindable as Entry;

            // Empty or null text at attach time leaves IsValid at its default of false.
            if (!string.IsNullOrEmpty(entry.Text))
            {
                // A match running past 250 ms throws RegexMatchTimeoutException instead of
                // returning.
                IsValid = Regex.IsMatch(entry.Text, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            entry.TextChanged += HandleTextChanged;

            
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null new text is matched as an empty string, which fails the pattern and sets
            // IsValid to false.
            IsValid = Regex.IsMatch(e.NewTextValue ?? "", emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            Entry entry = bindable as Entry;
            entry.TextChanged -= HandleTextChanged;
        }
    }
}
