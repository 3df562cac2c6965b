/*
 * Reads an entity's type image number, giving 0 when the entity is null or the number is unset.
 */
namespace Obtero.Models.Data
{
	public static class GameItemAttrsExt
	{
		public static int GetTypeImageNumber( this GameItemAttrsEntity entity )
		{
			return ( entity != null && entity.typeImageNumber.HasValue ) ? entity.typeImageNumber.Value : 0;
		}
	}
}
