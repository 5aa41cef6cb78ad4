/*
 * Holds a shop row, the WShop, a completion callback and an already-purchased flag.
 */
using System;
using Google2u;

namespace Windows.Decor
{
    public class WPurchaseSuccessData
    {
        public ShopDataRow shopData;
        public WShop wShop;
        public Action PurchaseComplete;
        public bool alreadyPurchased;
    }
}
