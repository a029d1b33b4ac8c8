/*
 * A plain holder for a fruit count and a coin count.
 */
using UnityEngine;

namespace SydaTia.Game
{
	public class SeedReward
    {
		
		public int fruitCount;
		public int coinCount;
    }
}
