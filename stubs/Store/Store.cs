// Stand-in for the in-app billing service: the store's own product listing; purchases are answered unpaid.
using System;
using System.Collections.Generic;

public static class Store
{
	// Only a test sets this: purchases are then approved (paid).
	public static bool ApprovePurchases;

	static readonly Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "coin_pack_1", "$0.99" }, { "coin_pack_2", "$2.99" }, { "coin_pack_3", "$4.99" }, { "coin_pack_4", "$9.99" },
		{ "car_8", "$0.99" }, { "car_12", "$0.99" }, { "car_16", "$1.99" }, { "car_18", "$1.99" }, { "car_19", "$1.99" },
		{ "car_25", "$2.99" }, { "car_32", "$2.99" }, { "car_40", "$3.99" }, { "car_46", "$4.99" }, { "car_47", "$4.99" }
	};

	// Null when the product is not listed.
	public static string GetPriceString(string productId)
	{
		string p;
		return productId != null && prices.TryGetValue(productId, out p) ? p : null;
	}

	public static void Purchase(string productId, Action<bool> onResult)
	{
		bool paid = ApprovePurchases && GetPriceString(productId) != null;
		Console.WriteLine("[store] purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
		onResult(paid);
	}
}
