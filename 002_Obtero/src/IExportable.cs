/// <summary>
/// Marks data that JsonExporter may save to and load from an encrypted JSON file (and so
/// JsonCacheManager may cache); it is written with all its serializable members.
/// </summary>
public interface IExportable
{
}
