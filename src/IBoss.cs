/*
 * Contract for bosses: an event raised on destruction and a way to halt them.
 */
using System;
using UnityEngine;

public interface IBoss
{
	event EventHandler OnDestroyed;

	void Disable();
}
