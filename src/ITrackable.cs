/*
 * Exposes a transform, a 2D collider, a TargetType, a Trackable check, and register and unregister
 * calls.
 */
using UnityEngine;

public interface ITrackable
{
	bool Trackable();

	Transform GetTr();

	void Register();

	void Unregister();

	TargetType GetTargetType();

	Collider2D GetCollider();
}
