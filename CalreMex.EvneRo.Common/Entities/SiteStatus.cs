/*
 * Reports only whether the site is online.
 */
namespace CalreMex.EvneRo.Common.Entities
{
	public class SiteStatus
	{
		public bool IsOnline { get; set; }
	}
}
