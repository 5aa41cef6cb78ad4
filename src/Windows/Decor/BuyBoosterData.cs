/*
 * Holds a booster's table row, a close callback and whether to show ads.
 */
using System;
using Google2u;

namespace Windows.Decor
{
    public class BuyBoosterData
    {
        public BoosterDataRow dataRow;
        public Action closeAction;
        public bool showAds;
    }
}
