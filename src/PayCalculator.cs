/*
 * Computes a tournament's payouts from a fixed schedule. It counts entries, sums buy-ins and
 * overlay, and takes off a holdback rounded to 5. It then picks the schedule rows for that entry
 * count in place order and turns each row into an amount rounded to 5. The results go back into
 * PayoutsEachPlace, HoldbackPool and PrizePool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerLibrary.Data;


namespace PokerLibrary
{
    public class PayCalculator
    {
        public static void setPayoutsFixed(Tournament t)
        {
            if (t == null || t.CompositePlayers == null)
                return;


            // Each rebuy and double add-on counts as an extra entry, so 8 players with 2 rebuys
            // select the schedule rows for 10.
            int effectivePlayerCount = t.CompositePlayers.Count;
              
                    effectivePlayerCount += t.RebuyCount;
                    effectivePlayerCount += t.DblAddOnCount;

            int prize = 0;
            foreach (Player p in t.CompositePlayers)
            {
                prize += p.TotalBuyIn;
            }

            prize += t.OverlayAmount;


            // The cast truncates first: 12% of 1030 is 123.6, which becomes 123; then 123/5 = 24.6
            // rounds to 25, giving 125.
            t.HoldbackPool = (int)(t.HoldbackPercentage * .01 * prize);
           //round to nearest 5
            t.HoldbackPool = (int)Math.Round( t.HoldbackPool / 5.0, MidpointRounding.ToEven)*5 ;
           

            //subtract holdback pool from the prize pool
           prize -= t.HoldbackPool;





            // now calc each place's amount, store in local list
           
           List<float> payoutPercents = new List<float>();
           IOrderedEnumerable<PayStructFixed> eligiblePayStructFixeds = from ps in
                                                                            t.PayScheduleFixed
                                                                        where
                                                                        ps.PlayerCount == effectivePlayerCount
                                                                        orderby
                                                                        ps.Place
                                                                        select
                                                                        ps;



           // Each WinAmount unit is worth 1/(5N) of the pool: with N = 10, 100/50 = 2%, so amounts
           // 25, 15 and 10 give 50%, 30% and 20%.
           int denominator = 5*effectivePlayerCount;
           foreach (PayStructFixed ps in eligiblePayStructFixeds)
           {
               float percent = 100f/denominator;
               percent *= ps.WinAmount;

               payoutPercents.Add(percent);
           }

           // With no row for this entry count, a single place takes the whole pool.
           if (payoutPercents.Count == 0)
               payoutPercents.Add(100f);

            // now apply the percent to the prize
            List <int> payoutAmounts = new List<int>();
            foreach (float percent in payoutPercents)
            {

                decimal percentD = (decimal)percent;
              
               // Midpoints round to even: 50% of 905 is 452.5, and 452.5/5 = 90.5 becomes 90, so
               // the payout is 450. The rounded amounts need not add up to PrizePool.
               payoutAmounts.Add(
                   (int)Math.Round ((double)((percentD * prize) / 100m)/5.0, MidpointRounding.ToEven) *5
                    );
            }


            t.PayoutsEachPlace = payoutAmounts;

            // New PrizePool
            t.PrizePool = prize;
            

        }
    }


}
