/*
 * Suite preference that exposes a single read-write useIMEI flag.
 */
namespace Beltelio.Build
{
    public interface AndroidIDReaderPreference : ISuitePreference {
        bool useIMEI { get; set; }
    }
}
