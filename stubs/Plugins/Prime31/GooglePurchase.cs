// Stands in for Prime31.GooglePurchase: a purchase the billing stand-in holds for the player.
namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState
		{
			Purchased,
		}

		public GooglePurchase(string productId, string orderId, string developerPayload)
		{
			this.productId = productId;
			this.orderId = orderId;
			this.developerPayload = developerPayload;
			signature = "test-signature-" + orderId;
		}

		public string productId { get; private set; }

		public string orderId { get; private set; }

		public string developerPayload { get; private set; }

		public string signature { get; private set; }

		public GooglePurchaseState purchaseState
		{
			// Always Purchased, whereas a real purchase can also be canceled or refunded.
			get { return GooglePurchaseState.Purchased; }
		}

		public override string ToString()
		{
			return productId + " (order " + orderId + ")";
		}
	}
}
