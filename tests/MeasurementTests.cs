/*
 * Tests the LTE channel power measurement by building it through its factory and checking its
 * settings, results, trace and settings panel. Each test reads values from the attributes the
 * measurement creates. It feeds readings and spectra into the shared DriverSession under
 * identifiers and selector strings, then checks what the result attributes and formatters show.
 * The Setting and Subblock helpers look up a setting by display name and fetch a subblock group
 * after storing the readings that group is read under.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using Xunit;

    /// <summary>
    /// Reaches the CHP measurement through its factory, as the host does. The driver session is shared, so these run one at a time.
    /// </summary>
    public class MeasurementTests
    {
        /// <summary>
        /// The factory gets an empty attribute list and null, so every attribute the tests use
        /// comes from CreateAttributes on this instance.
        /// </summary>
        private readonly IMeasurement measurement = new MeasurementFactory().CreateMeasurement(new List<IDriverAttribute>(), null);
        private readonly List<IDriverAttribute> attributes;

        public MeasurementTests()
        {
            // Materialised once so that later SetValue calls change the same objects that
            // IsEnabled and DisplayValue are later checked against.
            this.attributes = this.measurement.CreateAttributes().ToList();
        }

        [Fact]
        public void FactoryIsExportedForLteAndCreatesTheChannelPowerMeasurement()
        {
            var export = typeof(MeasurementFactory).GetCustomAttribute<ExportMeasurementFactoryAttribute>();
            var factory = new MeasurementFactory();

            Assert.Equal(("Channel Power", "Lte"), (export.MeasurementName, export.Mode));
            Assert.Equal(("Channel Power", (int)AttributeIdentifiers.LteSignalChpMeasurementEnabledAttribute), (factory.MeasurementName, factory.MeasurementEnabledAttributeIdentifier));
            Assert.Equal(("Channel Power", "CHP", true), (this.measurement.Name, this.measurement.ShortName, this.measurement.SupportsCompositeMeasurement));
        }

        [Fact]
        public void CreateAttributesGivesTheChpSettingsWithTheirDefaults()
        {
            Assert.Same(this.Setting("Channel Power"), this.measurement.MeasurementEnabledAttribute);
            // The thirteen display values are compared in creation order, so adding or reordering
            // a setting breaks this list; "False" is the Channel Power switch, which starts off.
            Assert.Equal(
                new[] { "False", "Signal Bandwidth", "True", "30 kHz", "FFT Based", "True", "1 ms", "False", "10", "RMS", "RF Center Frequency", "True", "1" },
                this.attributes.Select(attribute => attribute.DisplayValue));
        }

        [Fact]
        public void OutOfRangeSettingsAreRefused()
        {
            // RBW 0.5, an Averaging Count of 0 and 11 analysis threads are refused, while 10
            // threads is accepted and then displayed, so 10 is an accepted upper value.
            Assert.Throws<ArgumentException>(() => this.Setting("RBW").SetValue(0.5));
            Assert.Throws<ArgumentException>(() => this.Setting("Averaging Count").SetValue(0));
            Assert.Throws<ArgumentException>(() => this.Setting("Number of Analysis Threads").SetValue(11));
            this.Setting("Number of Analysis Threads").SetValue(10);
            Assert.Equal("10", this.Setting("Number of Analysis Threads").DisplayValue);
        }

        [Fact]
        public void RbwAndSweepTimeAreEnabledOnlyWhileTheirAutoIsOff()
        {
            // RBW starts disabled because Auto RBW defaults to "True"; turning the auto switch off
            // enables it, and Sweep Time follows the same rule.
            Assert.False(this.Setting("RBW").IsEnabled(this.attributes));
            this.Setting("Auto RBW").SetValue(false);
            Assert.True(this.Setting("RBW").IsEnabled(this.attributes));
            Assert.False(this.Setting("Sweep Time").IsEnabled(this.attributes));
            this.Setting("Auto Sweep Time").SetValue(false);
            Assert.True(this.Setting("Sweep Time").IsEnabled(this.attributes));
        }

        [Fact]
        public void CreateResultsGivesTheTotalAggregatedPowerAsPrimaryResult()
        {
            var results = this.measurement.CreateResults().ToList();
            var power = Assert.Single(results);
            // The reading is stored under the result's own identifier at the LTEResult0 selector,
            // which is where the formatter reads it.
            DriverSession.SetReading(power.Identifier, "LTESignal0/LTEResult0", -12.3456);

            Assert.Same(power, Assert.Single(this.measurement.PrimaryResultsAttributes));
            // The formatter shows -12.3456 as "-12 dBm", so the value is displayed with no decimal
            // places.
            Assert.Equal("Total Aggregated Power: -12 dBm", this.measurement.CreateResultsFormatter().Format(results));
        }

        [Fact]
        public void ResultsAreAvailableOnlyWhileTheMeasurementIsEnabled()
        {
            var power = this.measurement.CreateResults().Single();
            var subblockPower = this.Subblock(0).Attributes.Last();

            // Channel Power defaults to false, so neither the total power nor the last subblock
            // attribute is enabled until it is set.
            Assert.False(power.IsEnabled(this.attributes) || subblockPower.IsEnabled(this.attributes));
            this.Setting("Channel Power").SetValue(true);
            Assert.True(power.IsEnabled(this.attributes) && subblockPower.IsEnabled(this.attributes));
        }

        [Fact]
        public void ResultCollectionsGiveOneGroupPerSubblockAndCarrier()
        {
            var subblock = this.Subblock(0);
            // 1.9e9 is shown below as "1.9 GHz"; readings that were never stored show as NaN.
            DriverSession.SetReading(3145729, "LTESignal0/LTEsubblock0", 1.9e9);

            // Expects two groups because the Subblock helper stored a reading of 2 before the
            // groups were read.
            Assert.Equal(2, Assert.Single(this.measurement.CreateResultCollections()).Groups.Count());
            Assert.Equal(new[] { "Frequency: 1.9 GHz", "Integration Bandwidth: NaN Hz", "Power: NaN dBm/Hz" }, subblock.Attributes.Select(attribute => attribute.Name + ": " + attribute.DisplayValue));
            var carriers = subblock.Collections.Single().Groups;
            Assert.Equal(2, carriers.Count());
            Assert.Equal(new[] { "Frequency", "Integration Bandwidth", "Absolute Power", "Relative Power" }, carriers.First().Attributes.Select(attribute => attribute.Name));
        }

        [Fact]
        public void SubblockAndCarrierResultsReadUnderTheirSelectors()
        {
            var subblock = this.Subblock(1);
            var carrier = subblock.Collections.Single().Groups.ElementAt(1);

            // The subblock frequency is read under the configuration selector LTEsubblock1, while
            // the two power values are read under the result path with LTEResult0.
            Assert.Equal(new[] { "LTESignal0/LTEsubblock1", "LTESignal0/LTEResult0/LTEsubblockResult1", "LTESignal0/LTEResult0/LTEsubblockResult1" }, subblock.Attributes.Select(attribute => attribute.SelectorString));
            // The carrier frequency selector has no LTEResult0 segment, unlike the three carrier
            // power attributes after it.
            Assert.Equal("LTESignal0/LTEsubblockResult1/LTEcarrier1", carrier.Attributes.First().SelectorString);
            Assert.All(carrier.Attributes.Skip(1), attribute => Assert.Equal("LTESignal0/LTEResult0/LTEsubblockResult1/LTEcarrierResult1", attribute.SelectorString));
        }

        [Fact]
        public void TraceFetchesTheChpSpectrumWhileTheMeasurementAndItsTracesAreEnabled()
        {
            // The trace is built from the created attributes and result collections and is the
            // only default visible trace.
            var trace = Assert.Single(this.measurement.CreateTraces(this.attributes, this.measurement.CreateResultCollections(), null));
            DriverSession.SetSpectrum("LTESignal0/LTEResult0", new[] { -60.5f, -31f });

            Assert.Same(trace, Assert.Single(this.measurement.DefaultVisibleTraces));
            // FetchSpectrum returns the stored spectrum even while IsAvailable is false, so
            // fetching and availability are checked separately.
            Assert.Equal(new[] { -60.5f, -31f }, trace.FetchSpectrum());
            Assert.False(trace.IsAvailable);
            this.Setting("Channel Power").SetValue(true);
            Assert.True(trace.IsAvailable);
            // Availability needs both Channel Power on and All Traces Enabled on; turning off
            // either makes it false.
            this.Setting("All Traces Enabled").SetValue(false);
            Assert.False(trace.IsAvailable);
        }

        [Fact]
        public void DataCaptureUsesThirtyTagsAndNoAttributeCollections()
        {
            // Distinct is applied before counting, so the test checks for thirty different tags.
            Assert.Equal(30, this.measurement.GetDataCaptureConfigurationAttributesTag().Distinct().Count());
            Assert.Empty(this.measurement.CreateAttributeCollections());
        }

        [Fact]
        public void SettingsPanelShowsTheChpSettingsInTheirGroups()
        {
            // Keyed by tag, so the panel looks up settings by tag rather than by display name.
            var attributeDictionary = this.attributes.ToDictionary(attribute => attribute.Tag);
            var builder = new SettingsPanelBuilder();
            var panel = (IMeasurementSettingsPanelMultipleMeasurements)this.measurement.SettingsPanel;
            var item = Assert.Single(panel.CreateTierTwoListItems(builder, attributeDictionary, null));

            // Only the combined Sweep Time pair shows in tier one, while RBW and averaging appear
            // in the tier-two groups.
            Assert.Equal(new[] { "Sweep Time / Auto Sweep Time" }, panel.CreateTier1ViewModelAttributes(builder, attributeDictionary, null).Select(viewModel => viewModel.Name));
            Assert.Equal(("CHP", "Channel Power"), (item.ShortName, item.Name));
            // Group names and child view-model names are joined into one string per group; the
            // Subblock and Advanced groups have no children.
            Assert.Equal(
                new[] { "Subblock: ", "RBW: RBW / Auto RBW, RBW Filter Type", "Sweep Time: Sweep Time / Auto Sweep Time", "Averaging: Averaging Enabled, Averaging Count, Averaging Type", "Advanced: " },
                item.ViewModelAttributes.Select(group => group.Name + ": " + string.Join(", ", group.Children.Select(viewModel => viewModel.Name))));
        }

        private IDriverAttribute Setting(string name)
        {
            // Single throws if a display name is missing or appears twice, so a renamed setting
            // fails the test here.
            return this.attributes.Single(attribute => attribute.Name == name);
        }

        private IRepeatedAttributeGroup Subblock(int index)
        {
            var subblocks = Assert.Single(this.measurement.CreateResultCollections());
            // The reading of 2 at LTESignal0 is stored before any group is taken, and the second
            // reading is stored at the chosen subblock's selector before it is returned.
            DriverSession.SetReading(3145763, "LTESignal0", 2);
            var subblock = subblocks.Groups.ElementAt(index);
            DriverSession.SetReading(3145743, "LTESignal0/LTEsubblock" + index, 2);
            return subblock;
        }
    }
}
