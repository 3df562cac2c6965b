/*
 * An untyped wrapper whose result property can hold any deserialized value.
 */
namespace Obtero.Models.Data.Response
{
    public class BaseResponse
    {
        public object result { get; set; }
    }
}
