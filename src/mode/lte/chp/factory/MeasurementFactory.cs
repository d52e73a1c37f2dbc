namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary> Defines the measurement factory.</summary>
    [ExportMeasurementFactory("Channel Power", "Lte")]
    public sealed class MeasurementFactory : IMeasurementFactory
    {
        /// <summary>
        /// Gets the name of the measurement.
        /// </summary>
        public string MeasurementName
        {
            // Reads the static name from Measurement, so the factory and every measurement it
            // creates report the same name without needing an instance.
            get { return Measurement.MeasurementName; }
        }

        /// <summary>
        /// Gets the measurement enabled attribute identifier.
        /// </summary>
        public int MeasurementEnabledAttributeIdentifier
        {
            get { return Measurement.MeasurementEnabledAttributeIdentifier; }
        }

        /// <summary>
        /// Returns an instance of the measurement.
        /// </summary>
        /// <param name="modeAttributes">The mode attributes.</param>
        /// <param name="modeMarkerCollection">The mode marker collection.</param>
        /// <returns>IMeasurement.</returns>
        public IMeasurement CreateMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection)
        {
            // Each call returns a new Measurement, so no attribute, result or trace state is
            // shared between callers.
            return new Measurement(modeAttributes, modeMarkerCollection);
        }
    }
}
