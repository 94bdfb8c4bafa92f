// Stands in for Prime31.GoogleSkuInfo: a product's store details, at a plain price.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public GoogleSkuInfo(string productId, string price, string priceCurrencyCode)
		{
			this.productId = productId;
			this.price = price;
			this.priceCurrencyCode = priceCurrencyCode;
		}

		public string productId { get; private set; }

		public string price { get; private set; }

		public string priceCurrencyCode { get; private set; }

		public override string ToString()
		{
			return productId + " " + price;
		}
	}
}
