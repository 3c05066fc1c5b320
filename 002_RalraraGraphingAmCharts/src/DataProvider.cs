/*
 * A single chart data point: a timestamp, any number of named y values and an optional annotation,
 * written to JSON as one flat object such as {"dt":1000,"temp":21.5}. The converter writes dt,
 * then empty when the point is marked empty, adds each y entry as its own property, and adds
 * annotation only when it is set. Reading treats dt, annotation and empty specially, and parses
 * every other property as a double y value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the dataProvider property of the AmCharts DataSet class.
    /// </summary>
    [JsonConverterAttribute(typeof(DataProviderSerializer))]
    public class DataProvider
    {
        /// <summary>
        /// The timestamp, written as dt; DataProviderSortedList uses it as its key.
        /// </summary>
        public long x { get; set; }

        /// <summary>
        /// Gets or sets the y value array property for the dataProvider class of the AmCharts DataSet.
        /// </summary>
        public Dictionary<string, double> y { get; set; }
        public string annotation { get; set; }
        /// <summary>
        /// Any non-null value makes the writer emit this string after dt.
        /// </summary>
        public string empty { get; set; }

        public DataProvider()
        {
            y = new Dictionary<string, double>();
            empty = null;
            annotation = null;
        }
    }

    /// <summary>
    /// JSON serializer that disables serializing null (and empty) properties (so they're not serialized as "property": null)
    /// </summary>
    public class DataProviderSerializer : JsonConverter
    {

        public override bool CanConvert(Type objectType)
        {
            return typeof(DataProvider).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dataProvider = value as DataProvider;
            writer.WriteStartObject();

            //Serialize the timestamp, also of a point marked empty, so we can reference the new DataProvider without having to call it by index
            writer.WritePropertyName("dt");
            serializer.Serialize(writer, dataProvider.x);
            if (dataProvider.empty != null)
            {
                writer.WritePropertyName("empty");
                serializer.Serialize(writer, dataProvider.empty);
            }

            //Serialize the y properties and their values
            foreach (var kvp in dataProvider.y)
            {
                // Keys should not be dt, annotation or empty, because ReadJson would read them as
                // those fields rather than as y values.
                writer.WritePropertyName(kvp.Key.ToString()); //Write name of property
                serializer.Serialize(writer, kvp.Value);
            }

            if (dataProvider.annotation != null)
            {
                writer.WritePropertyName("annotation"); //Write name of property
                serializer.Serialize(writer, dataProvider.annotation);
            }

            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var obj = JObject.Load(reader);
            var jsonProperties = obj.Properties().ToList();
            var dataProvider = new DataProvider();
            foreach (var jp in jsonProperties)
            {
                if (jp.Name == "dt")
                {
                    // Parsed from the token's text, so both a JSON number and a numeric string are
                    // accepted.
                    dataProvider.x = Int64.Parse(jp.Value.ToString());
                    continue;
                }
                else if (jp.Name == "annotation")
                {
                    dataProvider.annotation = (string)jp.Value;
                    continue;
                }
                else if (jp.Name == "empty")
                {
                    dataProvider.empty = (string)jp.Value;
                    continue;
                }
                // Every property not handled above becomes a y value and must parse as a number;
                // otherwise Double.Parse throws.
                dataProvider.y.Add(jp.Name, Double.Parse(jp.Value.ToString()));
            }
            return dataProvider;
        }
    }
}
