// Stands in for the host framework's measurement plug-in contract (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    using System;
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Marks the factory that the host creates a measurement of a mode with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportMeasurementFactoryAttribute : Attribute
    {
        public ExportMeasurementFactoryAttribute(string measurementName, string mode)
        {
            this.MeasurementName = measurementName;
            this.Mode = mode;
        }

        public string MeasurementName { get; }

        public string Mode { get; }
    }

    /// <summary>
    /// Creates a measurement.
    /// </summary>
    public interface IMeasurementFactory
    {
        string MeasurementName { get; }

        int MeasurementEnabledAttributeIdentifier { get; }

        IMeasurement CreateMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection);
    }

    /// <summary>
    /// A measurement that the host calls.
    /// </summary>
    public interface IMeasurement
    {
        IEnumerable<IDriverAttribute> ModeAttributes { get; }

        IMarkerCollection MarkerCollection { get; }

        string Name { get; }

        string ShortName { get; }

        bool SupportsCompositeMeasurement { get; }

        IDriverAttribute MeasurementEnabledAttribute { get; }

        IMeasurementSettingsPanel SettingsPanel { get; }

        IEnumerable<ITrace> DefaultVisibleTraces { get; }

        IEnumerable<IDriverAttribute> PrimaryResultsAttributes { get; }

        IEnumerable<IDriverAttribute> CreateAttributes();

        IEnumerable<string> GetDataCaptureConfigurationAttributesTag();

        IEnumerable<IDriverAttribute> CreateResults();

        IMeasurementResultsFormatter CreateResultsFormatter();

        IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections();

        IEnumerable<IRepeatedAttributesCollection> CreateResultCollections();

        IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection);
    }
}
