// Stand-in for the Soomla store's StoreInventory: balances of the goods, all 0 until a purchase completes.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		internal static Dictionary<string, int> Balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			int balance;
			Balances.TryGetValue(itemId ?? string.Empty, out balance);
			return balance;
		}
	}
}
