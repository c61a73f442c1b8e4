/*
 * Lists the weather a river can show: none, rain or snow.
 */
namespace GeNa.Core
{

   public enum RiverWeatherType { None, Raining, Snowing }

}
