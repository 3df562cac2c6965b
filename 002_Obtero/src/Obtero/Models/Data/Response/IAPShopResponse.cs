/*
 * Empty response class; it declares no JSON fields and no base type.
 */
namespace Obtero.Models.Data.Response
{
	using Newtonsoft.Json;
	public class IAPShopResponse
	{
	}
}
