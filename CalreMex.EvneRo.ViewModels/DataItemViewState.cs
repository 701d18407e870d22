/*
 * View state saved for the data item list: the item ref last shown.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.ViewModels
{
	public class DataItemViewState : ViewState
	{
		public DataItemRef CurrentDataItemRef { get; set; }
	}
}
