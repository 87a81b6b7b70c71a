using UnityEngine;

/// <summary>
/// Included is 0, so default(ItemOwnershipState) reads as needing no purchase.
/// </summary>
public enum ItemOwnershipState
{
	// no need to buy
	// Steer is a good example - once you buy the game, you never
	// need to buy the Steer Hint again
	Included = 0,
	
	// the account owns the item
	Owned = 1,

	// the account did _not_ buy the item yet.  If
	// the player is partially logged in, this would also
	// mean we didn't check the player ownership details
	NotOwned = 2
}
