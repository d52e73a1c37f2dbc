// Stands in for the host framework's driver attributes (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Range = NationalInstruments.InstrumentFramework.Range;

    /// <summary>
    /// Whether an attribute may be set.
    /// </summary>
    public enum AttributeAccess
    {
        Read,
        ReadOnly,
        ReadWrite
    }

    /// <summary>
    /// When an attribute's value goes to or comes from the instrument.
    /// </summary>
    public enum UpdateBehavior
    {
        Automatic,
        PushToInstrument,
        PullFromInstrument
    }

    /// <summary>
    /// How the digits of a double attribute are counted.
    /// </summary>
    public enum DoubleFormattingMode
    {
        SignificantDigits,
        DecimalPlaces
    }

    /// <summary>
    /// A setting or result of the driver.
    /// </summary>
    public interface IDriverAttribute
    {
        int Identifier { get; }

        Dictionary<string, int> Selectors { get; }

        string SelectorString { get; }

        string Name { get; }

        string Tag { get; }

        string Folder { get; }

        object Value { get; }

        IDictionary Choices { get; }

        string DisplayValue { get; }

        bool IsEnabled(IEnumerable<IDriverAttribute> attributes);

        void SetValue(object value);
    }

    /// <summary>
    /// A driver attribute: a setting keeps its own value, a result reads the driver session.
    /// </summary>
    internal sealed class DriverAttribute : IDriverAttribute
    {
        private readonly AttributeAccess access;
        private readonly bool isResult;
        private readonly IStateChecker stateChecker;
        private object value;

        public DriverAttribute(AttributeAccess access, int identifier, Dictionary<string, int> selectors, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, object defaultValue)
        {
            this.access = access;
            this.Identifier = identifier;
            this.Selectors = selectors;
            this.isResult = isResult;
            this.Name = name;
            this.Tag = tag;
            this.Folder = folder;
            this.stateChecker = stateChecker;
            this.value = defaultValue;
        }

        public int Identifier { get; }

        public Dictionary<string, int> Selectors { get; }

        public string SelectorString
        {
            get { return string.Join("/", this.Selectors.Select(selector => selector.Key + selector.Value)); }
        }

        public string Name { get; }

        public string Tag { get; }

        public string Folder { get; }

        public string Unit { get; init; } = string.Empty;

        public Range Range { get; init; }

        public IDictionary Choices { get; init; }

        public MetricFormatter Formatter { get; init; }

        public int Digits { get; init; }

        public DoubleFormattingMode FormattingMode { get; init; }

        public Func<string, float[]> Fetch { get; init; }

        public object Value
        {
            get
            {
                return this.isResult && DriverSession.TryGetReading(this.Identifier, this.SelectorString, out double reading)
                    ? Convert.ChangeType(reading, this.value.GetType(), CultureInfo.InvariantCulture)
                    : this.value;
            }
        }

        public string DisplayValue
        {
            get
            {
                object value = this.Value;
                if (this.Choices != null)
                {
                    return (string)this.Choices[value];
                }

                if (this.Formatter != null)
                {
                    return this.Formatter.Format((double)value);
                }

                string text = !(value is double number) ? Convert.ToString(value, CultureInfo.InvariantCulture)
                    : this.FormattingMode == DoubleFormattingMode.DecimalPlaces ? number.ToString("F" + this.Digits, CultureInfo.InvariantCulture)
                    : double.Parse(number.ToString("G" + this.Digits, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                return (text + " " + this.Unit).TrimEnd();
            }
        }

        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes)
        {
            return this.stateChecker.IsEnabled(attributes);
        }

        public void SetValue(object value)
        {
            if (this.access != AttributeAccess.ReadWrite)
            {
                throw new ArgumentException(this.Name + " is read-only");
            }

            object converted = Convert.ChangeType(value, this.value.GetType(), CultureInfo.InvariantCulture);
            if ((this.Range != null && !this.Range.Contains(Convert.ToDouble(converted))) || (this.Choices != null && !this.Choices.Contains(converted)))
            {
                throw new ArgumentException(value + " is not a value of " + this.Name);
            }

            this.value = converted;
        }
    }

    /// <summary>
    /// Creates the driver attributes.
    /// </summary>
    public static class AttributeFactory
    {
        public static IDriverAttribute CreateMeasurementEnabledAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, int traceEnabledIdentifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, bool defaultValue)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, defaultValue);
        }

        public static IDriverAttribute CreateEnumAttribute<T>(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, Dictionary<T, string> choices, T defaultValue, bool isPersisted, bool isSorted)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, defaultValue) { Choices = choices };
        }

        public static IDriverAttribute CreateBooleanEnumAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, bool defaultValue, bool isPersisted)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, defaultValue);
        }

        public static IDriverAttribute CreateBooleanAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, bool defaultValue, bool isPersisted)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, defaultValue);
        }

        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, double defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, MetricFormatter formatter, bool isPersisted)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, defaultValue) { Unit = unitsChecker.Symbol, Range = range, Formatter = formatter };
        }

        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, double defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, int digits, DoubleFormattingMode formattingMode, bool isPersisted)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, defaultValue) { Unit = unitsChecker.Symbol, Range = range, Digits = digits, FormattingMode = formattingMode };
        }

        public static IDriverAttribute CreateIntegerAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, long defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, bool isPersisted)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, defaultValue) { Unit = unitsChecker.Symbol, Range = range };
        }

        public static IDriverAttribute CreateIntegerCoercibleAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, long defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, bool isPersisted)
        {
            return CreateIntegerAttribute(access, updateBehavior, identifier, selectors, isVisible, isResult, name, tag, folder, stateChecker, defaultValue, unitsChecker, range, isPersisted);
        }

        public static IDriverAttribute CreateFloatSpectrumAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, bool isResult, string name, string tag, string folder, IStateChecker stateChecker, Func<string, float[]> fetch, DefaultMetricUnitsChecker unitsChecker)
        {
            return new DriverAttribute(access, identifier, selectors, isResult, name, tag, folder, stateChecker, null) { Unit = unitsChecker.Symbol, Fetch = fetch };
        }
    }

    /// <summary>
    /// Stands in for the RFmx driver session: holds the instrument's readings by attribute identifier and selector string, and spectra by selector string.
    /// </summary>
    public static class DriverSession
    {
        private static readonly Dictionary<(int, string), double> Readings = new Dictionary<(int, string), double>();
        private static readonly Dictionary<string, float[]> Spectra = new Dictionary<string, float[]>();

        public static void SetReading(int identifier, string selectorString, double value)
        {
            Readings[(identifier, selectorString)] = value;
        }

        public static bool TryGetReading(int identifier, string selectorString, out double value)
        {
            return Readings.TryGetValue((identifier, selectorString), out value);
        }

        public static void SetSpectrum(string selectorString, float[] spectrum)
        {
            Spectra[selectorString] = spectrum;
        }

        public static float[] GetSpectrum(string selectorString)
        {
            return Spectra.GetValueOrDefault(selectorString, Array.Empty<float>());
        }
    }

    /// <summary>
    /// Formats a value with a metric prefix and its unit.
    /// </summary>
    public abstract class MetricFormatter
    {
        private const string Prefixes = "pnµm kMGT";
        private readonly string unit;

        protected MetricFormatter(string unit)
        {
            this.unit = unit;
        }

        public string Format(double value)
        {
            int power = value == 0 || !double.IsFinite(value) ? 0 : Math.Clamp((int)Math.Floor(Math.Log10(Math.Abs(value)) / 3), -4, 4);
            return (value / Math.Pow(1000, power)).ToString("G6", CultureInfo.InvariantCulture) + " " + Prefixes[power + 4].ToString().Trim() + this.unit;
        }
    }

    /// <summary>
    /// Formats a frequency: 30000 gives "30 kHz".
    /// </summary>
    public class FrequencyFormatter : MetricFormatter
    {
        public FrequencyFormatter()
            : base("Hz")
        {
        }
    }

    /// <summary>
    /// Formats a time: 0.001 gives "1 ms".
    /// </summary>
    public class SecondsFormatter : MetricFormatter
    {
        public SecondsFormatter()
            : base("s")
        {
        }
    }

    /// <summary>
    /// The markers the host places on traces.
    /// </summary>
    public interface IMarkerCollection
    {
    }
}
