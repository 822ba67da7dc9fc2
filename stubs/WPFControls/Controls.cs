// Stand-in for the maker's shared WPF controls (assembly WPFControls) that DSS uses: plain WPF
// controls with the members DSS calls, written from DSS's use of them.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVEL.Controls
{
    /// <summary>
    /// The wizard bar's buttons; Show takes any combination.
    /// </summary>
    [Flags]
    public enum BUTTONS
    {
        BUTTON_HELP = 1,
        BUTTON_SETTING = 2,
        BUTTON_DONE = 4,
        BUTTON_BACK = 8,
        BUTTON_NEXT = 16,
        BUTTON_CANCEL = 32,
    }

    public class WizardButtonEventArgs : RoutedEventArgs
    {
        public WizardButtonEventArgs(RoutedEvent routedEvent, BUTTONS button) : base(routedEvent)
        {
            Button = button;
        }

        public BUTTONS Button { get; private set; }
    }

    /// <summary>
    /// A row of the buttons named by Show; a click raises the bubbling WizardButton event with
    /// the button pressed.
    /// </summary>
    public class WizardBar : StackPanel
    {
        public static readonly DependencyProperty ShowProperty = DependencyProperty.Register("Show", typeof(BUTTONS), typeof(WizardBar),
            new PropertyMetadata((BUTTONS)0, (d, e) => ((WizardBar)d).CreateButtons()));

        public static readonly RoutedEvent WizardButtonEvent = EventManager.RegisterRoutedEvent("WizardButton", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(WizardBar));

        public WizardBar()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Right;
        }

        public BUTTONS Show
        {
            get { return (BUTTONS)GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }

        public event RoutedEventHandler WizardButton
        {
            add { AddHandler(WizardButtonEvent, value); }
            remove { RemoveHandler(WizardButtonEvent, value); }
        }

        void CreateButtons()
        {
            Children.Clear();
            foreach (BUTTONS button in Enum.GetValues(typeof(BUTTONS)))
            {
                if ((Show & button) != 0)
                {
                    Button control = new Button { Content = button.ToString().Substring("BUTTON_".Length), Margin = new Thickness(4), MinWidth = 70 };
                    control.Click += (sender, e) => RaiseEvent(new WizardButtonEventArgs(WizardButtonEvent, button));
                    Children.Add(control);
                }
            }
        }
    }

    public class Callout : ContentControl
    {
    }

    public class GlowButton : Button
    {
    }

    public class RoundedButton : Button
    {
    }

    public class ProgressCircle2 : ProgressBar
    {
    }
}
