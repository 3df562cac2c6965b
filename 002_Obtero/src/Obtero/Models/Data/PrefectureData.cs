/*
 * Identifiable record that pairs a prefecture id with its name.
 */
namespace Obtero.Models.Data
{
	public class PrefectureData : IdentifiableEntity
	{
		public PrefectureData ()
		{
		}

		public int id {
			get;
			set;
		}

		public string name {
			get;
			set;
		}
	}
}
