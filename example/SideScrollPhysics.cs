// The host's part: the physics of this side-scroller along x, run in each physics step of the
// stand-in after it has moved the bodies. Tiles are floors whose top is their y; the player's
// centre is PlayerCentre above its feet; a ring's hole and rim scale with the ring.
using System.Collections.Generic;
using UnityEngine;

public static class SideScrollPhysics
{
	public const float PlayerCentre = 1, HoleRadius = 1, RimRadius = 1.5f;
	static MainCharacterMovement player;
	static float lastX;
	static GameObject floor;
	static readonly List<GameObject> touching = new List<GameObject>();

	public static void Step()
	{
		var character = MainCharacterMovement.myCharacter;
		if (character == null)
			return;
		var me = character.GetComponent<Collider>();
		var body = character.GetComponent<Rigidbody>();
		var position = character.transform.position;
		if (character != player)
		{
			player = character;
			lastX = position.x;
			floor = null;
			touching.Clear();
		}

		// A ring hit in the last step is left in this one.
		foreach (var ring in touching)
		{
			ring.SendMessage("OnCollisionExit", new Collision(me, Vector3.right));
			character.gameObject.SendMessage("OnCollisionExit", new Collision(ring.GetComponent<Collider>(), Vector3.right * -1));
		}
		touching.Clear();

		var under = System.Array.Find(Scenes.tiles, t => t.transform.position.x <= position.x && position.x < t.transform.position.x + Scenes.TileLength);
		if (under != null && position.y > under.transform.position.y)
			under = null;
		if (floor != null && under != floor)
			character.gameObject.SendMessage("OnCollisionExit", new Collision(floor.GetComponent<Collider>(), Vector3.up));
		if (under != null)
		{
			character.transform.position = new Vector3(position.x, under.transform.position.y, position.z);
			body.velocity = new Vector3(body.velocity.x, System.Math.Max(body.velocity.y, 0), body.velocity.z);
			var contact = new Collision(under.GetComponent<Collider>(), Vector3.up);
			if (under != floor)
				character.gameObject.SendMessage("OnCollisionEnter", contact);
			character.gameObject.SendMessage("OnCollisionStay", contact);
		}
		floor = under;

		foreach (var tile in Scenes.tiles)
		{
			var trigger = tile.GetComponentInChildren<InfiniteRunnerTiles>().gameObject;
			if (Crossed(trigger))
			{
				trigger.SendMessage("OnTriggerEnter", me);
				trigger.SendMessage("OnTriggerExit", me);
			}
		}

		foreach (var ring in ObjectPooler.current.pooledObjects.ToArray())
		{
			if (!ring.activeInHierarchy || !Crossed(ring))
				continue;
			float off = System.Math.Abs(position.y + PlayerCentre - ring.transform.position.y) / ring.transform.localScale.y;
			if (off <= HoleRadius)
			{
				ring.SendMessage("OnTriggerEnter", me);
				ring.SendMessage("OnTriggerExit", me);
			}
			else if (off <= RimRadius)
			{
				ring.SendMessage("OnCollisionEnter", new Collision(me, Vector3.right));
				character.gameObject.SendMessage("OnCollisionEnter", new Collision(ring.GetComponent<Collider>(), Vector3.right * -1));
				touching.Add(ring);
			}
		}
		lastX = position.x;
	}

	static bool Crossed(GameObject thing) => lastX < thing.transform.position.x && thing.transform.position.x <= player.transform.position.x;
}
