/*
 * Looks up the price of the task's item for the task's business partner, quantity and date,
 * returning it with its currency.
 */
using System;
using Elderix.Utilities;
using SBO.Businesslogic;
using SBO.DI;

namespace B1TimeTask.Control 
{
	public static class PriceController
	{
		public static B1Price GetPriceFromTask(Model.Task task, DateTime date, double quantity)
		{
			var bob = new B1BOB();
			var priceObject = bob.GetItemPrice(task.ConnectedObject.CardCode, task.ItemCode, quantity, date);
			return new B1Price(new B1Currency(priceObject.Currency), priceObject.Price);
		}
	}
}
