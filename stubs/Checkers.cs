// Stands in for the host framework's state, units and range checkers (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The units of an attribute's value.
    /// </summary>
    public enum Units
    {
        None,
        Hertz,
        Seconds,
        Db,
        DecibelMilliwatts,
        DbmPerHertz
    }

    /// <summary>
    /// Decides whether an attribute is enabled (a result: available).
    /// </summary>
    public interface IStateChecker
    {
        bool IsEnabled(IEnumerable<IDriverAttribute> attributes);
    }

    /// <summary>
    /// Always enabled.
    /// </summary>
    public class DefaultStateChecker : IStateChecker
    {
        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes)
        {
            return true;
        }
    }

    /// <summary>
    /// Enabled while the attributes named by tag are all on, or while they are not, from the attribute list handed in.
    /// </summary>
    public abstract class AttributeStateChecker : IStateChecker
    {
        private readonly bool enabledWhenOn;
        private readonly string[] tags;

        protected AttributeStateChecker(bool enabledWhenOn, params string[] tags)
        {
            this.enabledWhenOn = enabledWhenOn;
            this.tags = tags;
        }

        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes)
        {
            return this.tags.All(tag => true.Equals(AttributeUtility.GetAttributeFromTag(attributes, tag)?.Value)) == this.enabledWhenOn;
        }
    }

    /// <summary>
    /// Enables the RBW only while Auto RBW is off.
    /// </summary>
    public class RBWStateChecker : AttributeStateChecker
    {
        public RBWStateChecker(string autoTag)
            : base(false, autoTag)
        {
        }
    }

    /// <summary>
    /// Enables the sweep time only while Auto Sweep Time is off.
    /// </summary>
    public class SweepTimeStateChecker : AttributeStateChecker
    {
        public SweepTimeStateChecker(string autoTag)
            : base(false, autoTag)
        {
        }
    }

    /// <summary>
    /// Makes a result available only while its measurement is enabled.
    /// </summary>
    public class MeasurementResultStateChecker : AttributeStateChecker
    {
        public MeasurementResultStateChecker(string measurementEnabledTag)
            : base(true, measurementEnabledTag)
        {
        }
    }

    /// <summary>
    /// Makes a trace available only while its measurement and its traces are enabled.
    /// </summary>
    public class MeasurementTraceStateChecker : AttributeStateChecker
    {
        public MeasurementTraceStateChecker(string measurementEnabledTag, string traceEnabledTag)
            : base(true, measurementEnabledTag, traceEnabledTag)
        {
        }
    }

    /// <summary>
    /// Gives the symbol of an attribute's units.
    /// </summary>
    public class DefaultMetricUnitsChecker
    {
        public DefaultMetricUnitsChecker(Units units)
        {
            this.Symbol = units switch
            {
                Units.Hertz => "Hz",
                Units.Seconds => "s",
                Units.Db => "dB",
                Units.DecibelMilliwatts => "dBm",
                Units.DbmPerHertz => "dBm/Hz",
                _ => string.Empty
            };
        }

        public string Symbol { get; }
    }

    /// <summary>
    /// The range of a double setting.
    /// </summary>
    public class DefaultDoubleRangeChecker : Range
    {
        public DefaultDoubleRangeChecker(double minimum, double maximum)
            : base(minimum, maximum)
        {
        }
    }

    /// <summary>
    /// The range of an integer setting.
    /// </summary>
    public class DefaultIntegerRangeChecker : Range
    {
        public DefaultIntegerRangeChecker(long minimum, long maximum)
            : base(minimum, maximum)
        {
        }
    }
}
