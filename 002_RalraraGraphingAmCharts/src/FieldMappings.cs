/*
 * Pairs a source field name with the field name it is mapped to in a data set.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the General settings for the FieldMappings property of AmCharts.
    /// </summary>
    public class FieldMappings
    {
        public string fromField { get; set; }
        public string toField { get; set; }
    }
}
