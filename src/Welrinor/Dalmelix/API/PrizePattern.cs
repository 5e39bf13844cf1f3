/*
 * A prize for a rank or rank range: coin and power-up amounts together with the ranks they apply
 * to.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
	[Serializable]
	public class PrizePattern
	{
		public int Rank;
		
		public List<int> RankRange;

		public PrizePattern()
		{
		}


		public int PowerUp { get; set; }

		public int Coin { get; set; }
        
	}
}
