/*
 * Read-only name, ownership and price details of a downloadable item; implementers provide getters
 * only.
 */
using UnityEngine;

public interface IDLCItem
{
	string CommonName
	{
		get;
	}

	bool Owned
	{
		get;
	}

	string Price
	{
		get;
	}

	bool PriceSet
	{
		get;
	}
}
