/*
 * Loads the "Lte.Chp" assembly, finds its one measurement factory exported for the "Lte" mode, and
 * builds a measurement on top of two hand-made mode attributes. The measurement's settings,
 * results, collections and traces are created first, and the command-line arguments are then
 * applied as Name=value settings. Simulated readings are written into DriverSession, and settings,
 * results, traces and both settings-panel tiers are printed. Traces need the attribute and result
 * lists, and printing needs the readings, so the steps must keep this order.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Example
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Does the host's part: loads the LTE Channel Power plug-in, applies the Name=value settings given on the command line,
    /// puts an instrument's readings in the driver session and prints what the measurement offers.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Single makes the run fail unless exactly one type carries the export attribute with
            // Mode "Lte"; the null-conditional skips types without the attribute instead of
            // throwing.
            var factoryType = Assembly.Load("Lte.Chp").GetTypes().Single(type => type.GetCustomAttribute<ExportMeasurementFactoryAttribute>()?.Mode == "Lte");
            var factory = (IMeasurementFactory)Activator.CreateInstance(factoryType);
            Console.WriteLine($"Factory {factoryType.FullName}: {factory.MeasurementName}, enabled attribute {factory.MeasurementEnabledAttributeIdentifier}");

            // Both mode attributes below share this selector map, "LTESignal" at index 0.
            var selectors = new Dictionary<string, int> { { "LTESignal", 0 } };
            // Spectrum Mode defaults to 0 ("Normal"), and Frequency Step defaults to 15000 Hz with
            // an allowed range of zero to positive infinity.
            var modeAttributes = new List<IDriverAttribute>
            {
                AttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadWrite, UpdateBehavior.Automatic, 0, selectors, true, false, "Spectrum Mode",
                    AttributeTag.LteSignal_Spectrum_Mode.ToString(), "Spectrum", new DefaultStateChecker(), new Dictionary<long, string> { { 0, "Normal" }, { 1, "Inverted" } }, 0L, true, false),
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadWrite, UpdateBehavior.Automatic, 0, selectors, true, false, "Frequency Step",
                    AttributeTag.LteSignal_Spectrum_FrequencyStep.ToString(), "Spectrum", new DefaultStateChecker(), 15000.0, new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(0.0, double.PositiveInfinity), new FrequencyFormatter(), true)
            };

            var measurement = factory.CreateMeasurement(modeAttributes, null);
            var attributes = measurement.CreateAttributes().ToList();
            var results = measurement.CreateResults().ToList();
            var attributeCollections = measurement.CreateAttributeCollections().ToList();
            var resultCollections = measurement.CreateResultCollections().ToList();
            // Mode attributes come first and the measurement's own follow; this list is what
            // enabled checks and the tag dictionary below see, and ToDictionary throws if two
            // share a tag.
            var allAttributes = measurement.ModeAttributes.Concat(attributes).ToList();
            // Runs only after the attribute and result collection lists exist, because the traces
            // are built from them.
            measurement.CreateTraces(allAttributes, resultCollections, measurement.MarkerCollection);
            Console.WriteLine($"Measurement {measurement.Name} ({measurement.ShortName}), composite measurements: {measurement.SupportsCompositeMeasurement}, enabled by \"{measurement.MeasurementEnabledAttribute.Name}\"");

            foreach (string argument in args)
            {
                // A count of 2 keeps any later '=' in the value, so "A=b=c" yields the name "A"
                // and the value "b=c"; only the measurement's own attributes are searched, not the
                // mode attributes.
                string[] parts = argument.Split('=', 2);
                var attribute = attributes.FirstOrDefault(setting => setting.Name == parts[0]);
                try
                {
                    // An argument without '=', or one that names no setting, is reported the same
                    // way as a Parse or SetValue failure, and the loop goes on to the next
                    // argument.
                    if (attribute == null || parts.Length < 2)
                    {
                        throw new ArgumentException("no setting " + parts[0]);
                    }

                    attribute.SetValue(Parse(attribute, parts[1]));
                }
                catch (Exception exception)
                {
                    Console.WriteLine($"{argument} refused: {exception.Message}");
                }
            }

            // The instrument's readings after a measurement: two subblocks, the first with two component carriers.
            Put(results[0], -12.3456);
            // Walks the first result collection and its nested collections and fills them with
            // readings.
            Put(resultCollections[0], 2);
            // Four spectrum points are written under the selector of the first default visible
            // trace; First throws if there are none.
            DriverSession.SetSpectrum(measurement.DefaultVisibleTraces.First().SpectrumAttribute.SelectorString, new[] { -61.2f, -32.5f, -31.8f, -60.9f });

            Console.WriteLine("Settings:");
            attributes.ForEach(attribute => Console.WriteLine($"  {attribute.Name} = {attribute.DisplayValue} ({(attribute.IsEnabled(allAttributes) ? "enabled" : "disabled")})"));
            Console.WriteLine("Results:");
            var formatter = measurement.CreateResultsFormatter();
            // Each result is formatted on its own and marked with whether it is one of the primary
            // results.
            results.ForEach(result => Console.WriteLine($"  {formatter.Format(new[] { result })} ({Availability(result, allAttributes)}, primary: {measurement.PrimaryResultsAttributes.Contains(result)})"));
            resultCollections.ForEach(collection => Print(collection, allAttributes, "  "));
            foreach (var trace in measurement.DefaultVisibleTraces)
            {
                Console.WriteLine($"Trace {trace.Label} [{trace.SpectrumAttribute.SelectorString}] ({(trace.IsAvailable ? "available" : "not available")}): {string.Join(", ", trace.FetchSpectrum())}");
            }

            Console.WriteLine($"Data capture tags: {measurement.GetDataCaptureConfigurationAttributesTag().Count()}, attribute collections: {attributeCollections.Count}");
            // Keys are attribute tags; the panel builder looks settings up by tag.
            var attributeDictionary = allAttributes.ToDictionary(attribute => attribute.Tag);
            // Collections are keyed by the tag of their index attribute, and a duplicate tag
            // throws.
            var attributeCollectionDictionary = attributeCollections.ToDictionary(collection => collection.IndexAttribute.Tag);
            var builder = new SettingsPanelBuilder();
            Console.WriteLine("Tier 1:");
            Print(measurement.SettingsPanel.CreateTier1ViewModelAttributes(builder, attributeDictionary, attributeCollectionDictionary), "  ");
            // The cast throws if the settings panel does not support multiple measurements.
            var panel = (IMeasurementSettingsPanelMultipleMeasurements)measurement.SettingsPanel;
            foreach (var item in panel.CreateTierTwoListItems(builder, attributeDictionary, attributeCollectionDictionary))
            {
                Console.WriteLine($"Tier 2: {item.ShortName} ({item.Name})");
                Print(item.ViewModelAttributes, "  ");
            }
        }

        /// <summary>
        /// For an attribute with Choices, returns the key whose text equals the input exactly
        /// (case-sensitive), so "Inverted" gives the boxed key 1L, and unmatched text passes
        /// through unchanged. Otherwise booleans are tried before invariant-culture doubles, so
        /// "true" gives true, "1e6" gives 1000000.0, and anything else stays a string.
        /// </summary>
        private static object Parse(IDriverAttribute attribute, string text)
        {
            if (attribute.Choices != null)
            {
                return attribute.Choices.Keys.Cast<object>().FirstOrDefault(key => text.Equals(attribute.Choices[key])) ?? text;
            }

            return bool.TryParse(text, out bool flag) ? flag : double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : text;
        }

        private static void Put(IDriverAttribute attribute, double reading)
        {
            // Readings are stored by the attribute's identifier together with its selector string,
            // so equal identifiers under different selectors stay separate.
            DriverSession.SetReading(attribute.Identifier, attribute.SelectorString, reading);
        }

        private static void Put(IRepeatedAttributesCollection collection, int count)
        {
            // Sets the count before the groups; then, per group index, names ending "Frequency"
            // get 1.9e9 + 20e6·index (1.92e9 for index 1), "Integration Bandwidth" 18e6, "Relative
            // Power" -3.01 - index, and every other attribute -15.3 - index.
            Put(collection.CountAttribute, count);
            foreach (var (group, index) in collection.Groups.Select((group, index) => (group, index)))
            {
                foreach (var attribute in group.Attributes)
                {
                    Put(attribute, attribute.Name.EndsWith("Frequency") ? 1.9e9 + (20e6 * index) : attribute.Name == "Integration Bandwidth" ? 18e6 : attribute.Name == "Relative Power" ? -3.01 - index : -15.3 - index);
                }

                // Nested collections get a count of 2 under the first group and 1 under the
                // others, matching two carriers in the first subblock.
                group.Collections.ToList().ForEach(nested => Put(nested, index == 0 ? 2 : 1));
            }
        }

        private static string Availability(IDriverAttribute result, IEnumerable<IDriverAttribute> attributes)
        {
            return result.IsEnabled(attributes) ? "available" : "not available";
        }

        private static void Print(IRepeatedAttributesCollection collection, IEnumerable<IDriverAttribute> attributes, string indent)
        {
            // Recurses depth-first and adds two spaces of indent per level; the heading uses the
            // folder of the group's first attribute, which throws for a group with no attributes.
            foreach (var (group, index) in collection.Groups.Select((group, index) => (group, index)))
            {
                Console.WriteLine($"{indent}{group.Attributes.First().Folder} {index}");
                foreach (var attribute in group.Attributes)
                {
                    Console.WriteLine($"{indent}  {attribute.Name} [{attribute.SelectorString}] = {attribute.DisplayValue} ({Availability(attribute, attributes)})");
                }

                group.Collections.ToList().ForEach(nested => Print(nested, attributes, indent + "  "));
            }
        }

        private static void Print(IEnumerable<IViewModelAttribute> viewModelAttributes, string indent)
        {
            foreach (var viewModelAttribute in viewModelAttributes)
            {
                Console.WriteLine(indent + viewModelAttribute.Name);
                // Recursion ends at view model attributes whose Children are empty.
                Print(viewModelAttribute.Children, indent + "  ");
            }
        }
    }
}
