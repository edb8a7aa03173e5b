/*
 * Plain option holder read by Algorithm, whose style codes match Algorithm's constants.
 */
namespace Editor
{
	public class Setting
	{
		public int length;

		public int width;

		public int radius;

		public int style;

		public int correctionTone;
	}
}
