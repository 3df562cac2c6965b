/*
 * Weather attribute typed as the WeatherAttribute enum, unlike WeatherAttrsEntity's int.
 */
namespace Obtero.Models.Data
{
    public interface WeatherAttributeEntity
    {
        Obtero.Const.WeatherAttribute weatherAttribute { get; set; }
    }
}
