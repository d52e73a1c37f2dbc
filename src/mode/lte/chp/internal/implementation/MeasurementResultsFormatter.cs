/*
 * Gives LTE channel power results the base formatter's behaviour unchanged.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal
{
    class MeasurementResultsFormatter : BaseMeasurementResultsFormatter
    {
    }
}
