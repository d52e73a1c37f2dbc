// Stands in for the host framework's resources (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFSigAn.Resources
{
    /// <summary>
    /// The texts shown to the user.
    /// </summary>
    public static class Strings
    {
        public const string ChannelPower = "Channel Power";
        public const string CHP = "CHP";
        public const string TraceLabel = "Spectrum";
    }

    /// <summary>
    /// The names under which configurations are saved.
    /// </summary>
    public static class ConfigurationLexicon
    {
        public const string CHPTrace = "CHPTrace";
    }
}
