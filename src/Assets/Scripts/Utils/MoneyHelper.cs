/*
 * Formats an integer amount with thousands separators, an apostrophe for Russian and a comma
 * otherwise, and puts a leading minus on negatives.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class MoneyHelper
    {
        public static string GetFormattedMoneyString(int money)
        {
            bool isNeg = money < 0;
            money = Mathf.Abs(money);
            int k0 = money%1000;
            int k1 = (money%1000000)/1000;
            // Everything above a million stays in k2 unsplit, e.g. 2147483647 gives
            // "2147,483,647".
            int k2 = money/1000000;
            string res = string.Empty;

            string delimeter = Profile.Current.Language == Language.Russian ? "'" : ",";
            if (k2 != 0)
            {
                // Lower groups are zero-padded: 1002003 gives k2=1, k1=2, k0=3 and "1,002,003".
                res = k2 + delimeter + k1.ToString("D3") + delimeter + k0.ToString("D3");
            }
            else if (k1 != 0)
            {
                res = k1 + delimeter + k0.ToString("D3");
            }
            else
            {
                res = k0.ToString();
            }
            if (isNeg)
            {
                res = res.Insert(0, "-");
            }
            return res;
        }
    }
}
