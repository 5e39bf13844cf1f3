/*
 * Plain value types that describe gift contents. A Pack pairs an id with a count,
 * ContinueBoosterPack groups booster Packs, and ContinueBubblePack pairs a count of normal bubbles
 * with an array of special bubble Packs.
 */
using UnityEngine;
using Welrinor;

public struct Pack
{
	public Pack(int id, int count){
		this.id = id;
		this.count = count;
	}
	public int id;
	public int count;
}

public struct ContinueBoosterPack
{
	public Pack[] boostersPack;

	/// <summary>
	/// Because of params, callers can list the Packs inline; the array is stored just as it is
	/// passed.
	/// </summary>
	public ContinueBoosterPack(params Pack[] boostersPack) {
		this.boostersPack = boostersPack;
	}
}

public struct ContinueBubblePack
{
	public int normalBubbleCount;
	public Pack[] specialBubblePacks;

	public ContinueBubblePack(int normalBubbleCount, Pack[] specialBubblePacks) {
		this.normalBubbleCount = normalBubbleCount;
		this.specialBubblePacks = specialBubblePacks;
	}
}
