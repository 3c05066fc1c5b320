/*
 * Keeps chart data points in a list sorted by their timestamp key and writes them to JSON as a
 * plain array in key order, so the page receives the points oldest first. Reading does the
 * reverse: each array element is turned into a DataProvider by the serializer and added under its
 * x value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralrara.Graphing.AmCharts
{
    [JsonConverterAttribute(typeof(DataProviderSortedListSerializer))]
    public class DataProviderSortedList:SortedList<long, DataProvider>
    {

    }

    public class DataProviderSortedListSerializer : JsonConverter
    {

        public override bool CanConvert(Type objectType)
        {
            return typeof(DataProvider).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsonObjects = JArray.Load(reader).ToList();
            var objects = new DataProviderSortedList();
            foreach (JObject jo in jsonObjects.ToList())
            {
                var dataProvider = (DataProvider)serializer.Deserialize(jo.CreateReader(), typeof(DataProvider));
                // Add throws when two elements share the same x, because SortedList keys must be
                // unique.
                objects.Add(dataProvider.x, dataProvider);
            }
            return objects;

        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            DataProviderSortedList objects = value as DataProviderSortedList;
            writer.WriteStartArray();
            foreach (var obj in objects)
            {
                // Only the values are written, not the long keys, because each point already
                // carries its own timestamp as dt.
                serializer.Serialize(writer, obj.Value);
            }
            writer.WriteEndArray();
        }
    }
}
