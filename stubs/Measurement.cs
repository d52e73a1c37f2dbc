// Stands in for the host framework's measurement base classes (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// The base of a measurement: keeps the mode attributes and marker collection the host hands in.
    /// </summary>
    public abstract class BaseMeasurement : IMeasurement
    {
        protected BaseMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection)
        {
            this.ModeAttributes = modeAttributes;
            this.MarkerCollection = modeMarkerCollection;
        }

        public IEnumerable<IDriverAttribute> ModeAttributes { get; }

        public IMarkerCollection MarkerCollection { get; }

        public abstract string Name { get; }

        public abstract string ShortName { get; }

        public abstract bool SupportsCompositeMeasurement { get; }

        public abstract IDriverAttribute MeasurementEnabledAttribute { get; }

        public abstract IMeasurementSettingsPanel SettingsPanel { get; }

        public abstract IEnumerable<ITrace> DefaultVisibleTraces { get; }

        public abstract IEnumerable<IDriverAttribute> PrimaryResultsAttributes { get; }

        public abstract IEnumerable<IDriverAttribute> CreateAttributes();

        public abstract IEnumerable<string> GetDataCaptureConfigurationAttributesTag();

        public abstract IEnumerable<IDriverAttribute> CreateResults();

        public abstract IMeasurementResultsFormatter CreateResultsFormatter();

        public abstract IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections();

        public abstract IEnumerable<IRepeatedAttributesCollection> CreateResultCollections();

        public abstract IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection);
    }

    /// <summary>
    /// Formats results for the user.
    /// </summary>
    public interface IMeasurementResultsFormatter
    {
        string Format(IEnumerable<IDriverAttribute> results);
    }

    /// <summary>
    /// Formats each result as its name, shown value and unit, one a line.
    /// </summary>
    public class BaseMeasurementResultsFormatter : IMeasurementResultsFormatter
    {
        public string Format(IEnumerable<IDriverAttribute> results)
        {
            return string.Join(Environment.NewLine, results.Select(result => result.Name + ": " + result.DisplayValue));
        }
    }

    /// <summary>
    /// A trace the host draws.
    /// </summary>
    public interface ITrace
    {
        string Label { get; }

        IDriverAttribute SpectrumAttribute { get; }

        bool IsAvailable { get; }

        float[] FetchSpectrum();
    }

    /// <summary>
    /// Creates traces.
    /// </summary>
    public static class TraceFactory
    {
        public static ITrace CreateChPTrace(IDriverAttribute spectrumAttribute, IDriverAttribute spectrumModeAttribute, IDriverAttribute frequencyStepAttribute, IEnumerable<IDriverAttribute> attributesDeterminingAvailability, bool isReferenceTrace, IMarkerCollection markerCollection, int traceIndex, string label, string configurationName)
        {
            return new Trace(label, (DriverAttribute)spectrumAttribute, attributesDeterminingAvailability);
        }

        private sealed class Trace : ITrace
        {
            private readonly DriverAttribute spectrumAttribute;
            private readonly IEnumerable<IDriverAttribute> attributesDeterminingAvailability;

            public Trace(string label, DriverAttribute spectrumAttribute, IEnumerable<IDriverAttribute> attributesDeterminingAvailability)
            {
                this.Label = label;
                this.spectrumAttribute = spectrumAttribute;
                this.attributesDeterminingAvailability = attributesDeterminingAvailability;
            }

            public string Label { get; }

            public IDriverAttribute SpectrumAttribute
            {
                get { return this.spectrumAttribute; }
            }

            public bool IsAvailable
            {
                get { return this.spectrumAttribute.IsEnabled(this.attributesDeterminingAvailability); }
            }

            public float[] FetchSpectrum()
            {
                return this.spectrumAttribute.Fetch(this.spectrumAttribute.SelectorString);
            }
        }
    }

    /// <summary>
    /// The mode's driver operations.
    /// </summary>
    public static class StaticModeOperations
    {
        public static float[] FetchChpSpectrum(string selectorString)
        {
            return DriverSession.GetSpectrum(selectorString);
        }
    }
}
