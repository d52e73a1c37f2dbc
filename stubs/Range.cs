// Stands in for the host framework (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The range of values that a setting accepts.
    /// </summary>
    public class Range
    {
        private readonly double minimum;
        private readonly double maximum;

        /// <summary>
        /// Initializes a new instance of the Range class.
        /// </summary>
        /// <param name="minimum">The smallest value accepted.</param>
        /// <param name="maximum">The largest value accepted.</param>
        public Range(double minimum, double maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        /// <summary>
        /// Returns whether the value lies in the range.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>True when the value is accepted.</returns>
        public bool Contains(double value)
        {
            return value >= this.minimum && value <= this.maximum;
        }
    }
}
