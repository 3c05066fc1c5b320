/*
 * Checks the JSON that the chart model classes become when serialized with nulls left out, and how
 * data points read back. A data point writes its time under dt, then the empty marker, then its
 * named values flattened beside them, then its annotation. A sorted list writes its points in time
 * order, and a graph drops unset members and hidden axis titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Ralrara.Graphing.AmCharts;
using Xunit;

namespace TrakPro.Tests
{
    public class ChartModelTests
    {
        /// <summary>
        /// Serializes as GraphUC does before it hands JSON to the page.
        /// </summary>
        static string AsGraphUCSends(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        /// <summary>
        /// Builds a point at time x with a single named value, temp, which most tests start from.
        /// </summary>
        static DataProvider Point(long x, double temp)
        {
            DataProvider point = new DataProvider { x = x };
            point.y["temp"] = temp;
            return point;
        }

        [Fact]
        public void A_data_point_is_one_flat_object_with_its_time_values_and_annotation_when_set()
        {
            DataProvider point = Point(1000, 21.5);
            point.y["rh"] = 40;
            // rh was set from the integer 40, but y holds doubles, so it writes as 40.0.
            // annotation and empty are still null, so they are absent.
            Assert.Equal("{\"dt\":1000,\"temp\":21.5,\"rh\":40.0}", AsGraphUCSends(point));

            point.annotation = "Door open";
            point.empty = "";
            // Set members take fixed places, whatever order they were assigned in: empty right
            // after dt, the values next, annotation last.
            Assert.Equal("{\"dt\":1000,\"empty\":\"\",\"temp\":21.5,\"rh\":40.0,\"annotation\":\"Door open\"}", AsGraphUCSends(point));
        }

        [Fact]
        public void A_data_point_reads_its_time_as_number_or_text_and_refuses_a_value_that_is_not_a_number()
        {
            // dt arrives as the string 1500 and still reads as a number. temp goes into y, while
            // annotation and empty land in their own members and not in y.
            DataProvider point = JsonConvert.DeserializeObject<DataProvider>("{\"dt\":\"1500\",\"temp\":21.5,\"annotation\":\"Peak\",\"empty\":\"x\"}");
            Assert.Equal(1500, point.x);
            Assert.Equal(new Dictionary<string, double> { { "temp", 21.5 } }, point.y);
            Assert.Equal("Peak", point.annotation);
            Assert.Equal("x", point.empty);
            Assert.Equal(2000, JsonConvert.DeserializeObject<DataProvider>("{\"dt\":2000}").x);
            // A named value that is not a number makes reading fail with FormatException; it is
            // not skipped.
            Assert.Throws<FormatException>(() => JsonConvert.DeserializeObject<DataProvider>("{\"dt\":1,\"temp\":\"warm\"}"));
        }

        [Fact]
        public void A_sorted_list_is_written_in_time_order_read_back_and_refuses_a_repeated_time()
        {
            // Keys are the point times, so the insertion order 3000, 1000, 2000, 2500 still writes
            // out sorted by key.
            DataProviderSortedList list = new DataProviderSortedList();
            list.Add(3000, Point(3000, 3));
            list.Add(1000, Point(1000, 1));
            list.Add(2000, new DataProvider { x = 2000, empty = "" });
            list.Add(2500, new DataProvider { x = 2500, empty = "" });
            string json = AsGraphUCSends(list);
            Assert.Equal("[{\"dt\":1000,\"temp\":1.0},{\"dt\":2000,\"empty\":\"\"},{\"dt\":2500,\"empty\":\"\"},{\"dt\":3000,\"temp\":3.0}]", json);

            // Points marked empty keep their times, so they read back under their own keys.
            DataProviderSortedList read = JsonConvert.DeserializeObject<DataProviderSortedList>(json);
            Assert.Equal(new long[] { 1000, 2000, 2500, 3000 }, read.Keys);
            Assert.Equal("", read[2500].empty);
            Assert.Equal(3.0, read[3000].y["temp"]);
            // Two points with dt 5 collide on the same key, so reading the list throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => JsonConvert.DeserializeObject<DataProviderSortedList>("[{\"dt\":5},{\"dt\":5}]"));
        }

        [Fact]
        public void A_graph_leaves_out_what_is_unset_and_its_duration_and_axis_titles_can_be_hidden()
        {
            ValueAxis valueAxis = new ValueAxis { title = "ppm" };
            CategoryAxis categoryAxis = new CategoryAxis { title = "Time" };
            // Only the type, the data, one graph with a 20-minute duration and the two axes are
            // set; everything else stays null.
            AmGraph graph = new AmGraph
            {
                type = "serial",
                dataProvider = new List<DataProvider> { Point(1000, 2) },
                graphs = new List<Graph> { new Graph { valueField = "temp", duration = TimeSpan.FromMinutes(20) } },
                valueAxes = new List<ValueAxis> { valueAxis },
                categoryAxis = categoryAxis
            };
            string json = AsGraphUCSends(graph);
            // The graph writes lineThickness 0 as its first member, and labelText reads each
            // point's annotation, though neither was set here.
            Assert.StartsWith("{\"type\":\"serial\",\"dataProvider\":[{\"dt\":1000,\"temp\":2.0}],\"graphs\":[{\"lineThickness\":0,", json);
            Assert.DoesNotContain("theme", json);
            // duration was set yet never appears, so it is not part of the serialized chart.
            Assert.DoesNotContain("duration", json);
            Assert.Contains("\"labelText\":\"[[annotation]]\"", json);
            Assert.Contains("\"title\":\"ppm\"", json);
            Assert.Contains("\"title\":\"Time\"", json);

            // Hidden titles stay out of the JSON, even when a new title is assigned while they are
            // hidden.
            valueAxis.HideTitles(true);
            categoryAxis.HideTitles(true);
            valueAxis.title = "ppb";
            Assert.DoesNotContain("\"title\"", AsGraphUCSends(graph));

            valueAxis.HideTitles(false);
            categoryAxis.HideTitles(false);
            // Showing the titles again brings back each axis's latest title, which for the value
            // axis is ppb and not the ppm it had when hidden.
            Assert.Equal(new[] { "ppb", "Time" }, new[] { valueAxis.title, categoryAxis.title });
        }
    }
}
