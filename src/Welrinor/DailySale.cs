/*
 * Holds one static list of timed sales shared by the whole process and answers queries about the
 * active ones. A sale counts only while IsValid holds and the current UTC time lies strictly
 * between start and end. Queries therefore filter on IsActive rather than relying on removal.
 * Ended entries stay in the list until ClearExpired runs.
 */
using System;
using System.Collections.Generic;
using Google2u;
using UnityEngine;

namespace Welrinor
{
    public class DailySale
    {

		static List<SaleInfo> sales = new List< SaleInfo>();
    	public static bool AddActive(SaleInfo sale)
        {
			// Only this path filters; Add accepts anything, including duplicates and sales that
			// have not started yet.
			if (sale != null && sale.IsActive ()) {
				Add (sale);
				return true;
			}
			return false;
		}

		public static void Add(SaleInfo sale)
		{
			WelrinorLog.Info ("Added sale: " + sale);
			sales.Add (sale);
		}

		public static void Remove(SaleInfo sale)
		{
			sales.Remove (sale);
		}

		public static void ClearExpired()
		{
			// Walking backwards keeps RemoveAt from shifting entries that have not been visited
			// yet.
			for (int i = sales.Count - 1; i >= 0; i--) {
				if (sales [i].end < DateTime.UtcNow) {
					sales.RemoveAt (i);
				}
			}
		}

		public static string PrintActiveSales()
		{
			string print = string.Empty;
			foreach (DailySale.SaleInfo sale in sales) {
				if (sale.IsActive()) {
					print += sale.ToString () + " , ";
				}
			}
			return print;
		}

		public static float GetMaxSaleValue(SaleInfo.Type saleType)
		{
			// Returns 0 when no sale of this type is active.
			float value = 0.0f;
			foreach (DailySale.SaleInfo sale in sales) {
				if (sale.IsActive () && sale.saleType == saleType && sale.sale > value) {
					value = sale.sale;
				}
			}
			return value;
		}
		public static SaleInfo GetLargestSale(SaleInfo.Type saleType)
		{
			if (sales == null || sales.Count == 0) {
				return null;
			}
			SaleInfo largestSale = null;
			foreach (DailySale.SaleInfo sale in sales) {
				if (sale.IsActive () && sale.saleType == saleType) {
					// The strict comparison keeps the first of equal sales; the result is null
					// when none matches.
					if(largestSale == null)
					{
						largestSale = sale;
					}
					else if(sale.sale > largestSale.sale)
					{
						largestSale = sale;
					}
				}
			}
			return largestSale;
		}

		[Serializable]
		public class SaleInfo
		{
			public float sale;
			public Type saleType;
			public DateTime start;
			public DateTime end;

            public enum Type
            {
                NONE,

                BONUS_MULTIPLIER,
                IN_APP_BONUS
            }

            /// <summary>
            /// Builds a NONE sale, which IsValid rejects, so it is never active.
            /// </summary>
            public SaleInfo() : this(0, Type.NONE, DateTime.UtcNow.AddHours(-2), 1) { }
            public SaleInfo(float sale, Type saleType, DateTime start, int hoursDuration) : this(sale, saleType, start, start.AddHours(hoursDuration)) { }
			public SaleInfo(float sale, Type saleType, DateTime start, DateTime end)
            {
				// Values are rounded to whole numbers, halves to even: 10.5 becomes 10.
				this.sale = Mathf.RoundToInt(sale);
                this.saleType = saleType;
                this.start = start;
                this.end = end;
			}

            public bool IsActive()
            {
                // Both bounds are exclusive.
                return IsValid() && DateTime.UtcNow > start && DateTime.UtcNow < end;
			}

			public bool IsActiveDelayed(float delaySec = 2.0f)
			{
				// Allows a grace period past end, 2 seconds by default.
				return IsValid () && DateTime.UtcNow > start && DateTime.UtcNow < end.AddSeconds (delaySec);
			}

			public bool IsValid()
			{
				if (saleType == Type.NONE) {
					return false;
				}
				if (saleType == Type.IN_APP_BONUS && sale <= 0.0f) {
					return false;
				}
                if (saleType == Type.BONUS_MULTIPLIER && sale <= 0.0f)
                {
                    return false;
                }
                return true;
			}

			public bool IsExpired()
			{
				// At exactly end, neither IsActive nor IsExpired is true.
				return DateTime.UtcNow > end;
			}

            public bool IsWaiting()
            {
                return DateTime.UtcNow < start;
            }

			public TimeSpan TimeRemaining()
			{
				if (IsActive ()) {
					return end.Subtract (DateTime.UtcNow);
				}
				// Also zero for a sale that has not started yet.
				return TimeSpan.Zero;
			}

            public string NotificationLargeIcon()
            {
                return string.Empty;
            }

            public string NotificationTitle()
            {
                if (saleType == Type.BONUS_MULTIPLIER)
                {
                    return string.Format("{0}x Bonus Now", sale.ToString());
                } else if (saleType == Type.IN_APP_BONUS)
                {
                    // For example, a sale of 15 gives "15% " followed by the localized title.
                    return  string.Format("{0}% " + TextStrings.Get(Google2u.Localization.rowIds.ID_SALE_NOTIF_TITLE), sale.ToString());
                } else {
                    WelrinorLog.Error ("NotificationTitle: Invalid saletype: " + ToString ());
                }
                // Types other than the two known ones log an error and fall back to this fixed
                // title.
                return "Frozen Pop";
            }

            public string NotificationMessage()
            {
                // Notification to display:
				int continuousHours = (int)end.Subtract (start).TotalHours;
				// Counts the whole span from start to end, not the time left, truncated to whole
				// hours.
				string time = continuousHours.ToString () + (continuousHours == 1 ? " hour" : " hours");

				// Don't show huge hour counts.
				if (continuousHours >= 48)
				{
					// Integer division: 72 hours gives "3 days" and 50 gives "2 days".
					int days = continuousHours / 24;
					time = days.ToString() + (days == 1 ? " day" : " days");
				}
					
				if(saleType == Type.BONUS_MULTIPLIER){
					return string.Format ("{0}x Bonus coins. {1} remaining.",sale.ToString(),time);
				}else if(saleType == Type.IN_APP_BONUS){
                    // Picks one of three localized description formats at random and fills it with
                    // the sale truncated to int.
                    return TextStrings.GetFmt(WelrinorRandom.pickRandom(Google2u.Localization.rowIds.ID_SALE_NOTIF_DESC, Google2u.Localization.rowIds.ID_SALE_NOTIF_DESC_1, Google2u.Localization.rowIds.ID_SALE_NOTIF_DESC_2),((int)(sale)).ToString());
                }else{
					WelrinorLog.Error ("NotificationMessage: Invalid saletype: "+saleType);
				}
                return TextStrings.Get(Google2u.Localization.rowIds.ID_LOVE);
			}

			public override string ToString ()
			{
				return string.Format("[SaleInfo] sale:{0}, saleType:{1}, start:{2}, end:{3}", sale, saleType, start, end);
			}
		}
	}
}
