using System;
using Billing;

namespace CarDestructionLeague
{
	// Buys, restores and consumes the store's products through the billing service.
	public class StoreManager : SingeltonBase<StoreManager>
	{
		public void Purchase (string productId, Action<string, bool> onResult)
		{
			BillingService.Purchase (productId, onResult);
		}

		public void Restore (Action<string[]> onRestored)
		{
			BillingService.Restore (onRestored);
		}

		public void ConsumeAll ()
		{
			foreach (string productId in BillingService.Owned)
				BillingService.Consume (productId);
		}
	}
}
