/*
 * Tells a test record apart from a STEL record linked to one.
 */
namespace Ralrara.Data
{
    public enum TestDataRecordType
    {
        Test,
        STEL
    }
}
