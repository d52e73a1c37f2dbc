namespace NationalInstruments.InstrumentFramework.RFmx.Lte
{
    /// <summary>
    /// Builds the rows of tags of the tier 1 settings panel.
    /// </summary>
    internal static class Tier1SettingsRowBuilder
    {
        /// <summary>
        /// Gets the tag that leaves an empty place in a row.
        /// </summary>
        public static AttributeTag Spacer
        {
            get { return AttributeTag.Spacer; }
        }

        /// <summary>
        /// Returns the tag of the control placed in a row.
        /// </summary>
        /// <param name="tag">The attribute tag of the control.</param>
        /// <returns>The attribute tag.</returns>
        public static AttributeTag Control(AttributeTag tag)
        {
            return tag;
        }
    }
}
