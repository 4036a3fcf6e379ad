/*
 * Wraps a Windows Forms NumericUpDown, hosted through a WindowsFormsHost, as a WPF control that
 * exposes the spinner's value as the string dependency property FormattedValue. Initialize creates
 * the spinner with one decimal place, adds its host to MainGrid and binds FormattedValue two-way
 * to the control itself. When the spinner's value changes, NumericUpDownOnValueChanged passes the
 * new value through the property-changed callback into the FormattedValue setter. That setter
 * writes the value back to the spinner and to the dependency property. Minimum and maximum are
 * exposed as strings, formatted and parsed with the current culture.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Forms.Integration;

    using NumericUpDown = System.Windows.Forms.NumericUpDown;

    /// <summary>
    /// Interaction logic for SpinnerControl.xaml
    /// </summary>
    public sealed partial class SpinnerControl : IDisposable
    {
        /// <summary>
        /// Registered as two-way by default, so an outside binding can both read and write the
        /// text. OnFormattedValueChanged runs after each change.
        /// </summary>
        private static readonly DependencyProperty FormattedValuePropertyKey =
            DependencyProperty.Register(
                "FormattedValue",
                typeof(string),
                typeof(SpinnerControl),
                new FrameworkPropertyMetadata("0,0", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFormattedValueChanged));

        private const int DecimalPlaces = 1;
        private NumericUpDown _numericUpDown;
        /// <summary>
        /// Spinner value from the last change, used as the old value in the change arguments built
        /// by NumericUpDownOnValueChanged.
        /// </summary>
        private double _currentValue;
        
        public SpinnerControl()
        {
            this.InitializeComponent();
            // Initialize has to run after InitializeComponent, because it adds the host to
            // MainGrid. It also has to run before any property setter, because the setters
            // dereference _numericUpDown.
            this.Initialize();
        }

        public string FormattedValue
        {
            get { return (string)this.GetValue(FormattedValuePropertyKey); }
            
            set
            {
                decimal numericValue;
                // Text that does not parse as a decimal is dropped, leaving both the spinner and
                // the dependency property unchanged.
                if(!decimal.TryParse(value, out numericValue))
                {
                    return;
                }

                this._numericUpDown.Value = numericValue;
                this.SetValue(FormattedValuePropertyKey, value);
            }
        }

        public string MinimumValue
        {
            get { return this._numericUpDown.Minimum.ToString(CultureInfo.CurrentCulture); }
            // decimal.Parse throws on text that does not parse in the current culture, so bad
            // input fails here instead of being ignored.
            set { this._numericUpDown.Minimum = decimal.Parse(value, CultureInfo.CurrentCulture); }
        }

        public string MaximumValue
        {
            get { return this._numericUpDown.Maximum.ToString(CultureInfo.CurrentCulture); }
            set { this._numericUpDown.Maximum = decimal.Parse(value, CultureInfo.CurrentCulture); }
        }

        public string SpinnerControlName { get; set; }

        public void Dispose()
        {
            this._numericUpDown.Dispose();
        }

        private static void OnFormattedValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var spinnerControl = obj as SpinnerControl;
            if (spinnerControl != null)
            {
                spinnerControl.FormattedValue = (string)args.NewValue;
            }
        }

        private void Initialize()
        {
            var host = new WindowsFormsHost();

            this._numericUpDown = new NumericUpDown();
            this._numericUpDown.ValueChanged += this.NumericUpDownOnValueChanged;
            this._numericUpDown.DecimalPlaces = DecimalPlaces;
            this._currentValue = (double)this._numericUpDown.Value;

            host.Child = this._numericUpDown;
            this.MainGrid.Children.Add(host);

            var binding = new Binding
            {
                Source = this, 
                Path = new PropertyPath("FormattedValue"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(FormattedValuePropertyKey, binding);
        }

        private void NumericUpDownOnValueChanged(Object sender, EventArgs eventArgs)
        {
            OnFormattedValueChanged(
                this, 
                new DependencyPropertyChangedEventArgs(
                    FormattedValuePropertyKey,
                    this._currentValue.ToString(CultureInfo.CurrentCulture),
                    this._numericUpDown.Value.ToString(CultureInfo.CurrentCulture)));
            this._currentValue = (double)this._numericUpDown.Value;
        }
    }
}
