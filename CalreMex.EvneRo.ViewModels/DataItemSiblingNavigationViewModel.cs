/*
 * Specializes the generic sibling navigation view model for DataItem, letting list views page
 * between sibling items.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.ViewModels
{
	public class DataItemSiblingNavigationViewModel : SiblingNavigationViewModel<DataItem>
	{
		public DataItemSiblingNavigationViewModel()
		{
		}
	}
}
