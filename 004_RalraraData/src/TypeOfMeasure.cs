/*
 * Kinds of measure a channel value carries; NA when none applies.
 */
namespace Ralrara.Data
{
    public enum TypeOfMeasure
    {
        NA,
        TwaMeasure
    }
}
