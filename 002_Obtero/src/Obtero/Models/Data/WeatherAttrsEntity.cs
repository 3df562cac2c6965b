/*
 * Weather attribute as a nullable integer rather than the WeatherAttribute enum.
 */
namespace Obtero.Models.Data
{
    public interface WeatherAttrsEntity
    {
        int? weatherAttribute { get; set; }
    }
}
