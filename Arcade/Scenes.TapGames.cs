/*
 * Builds the five tap-game scenes. Each calls Module and then adds its targets layer and its
 * targets, three of them through LabelledTarget with an "Id" text child.
 */
using System;
using UnityEngine;

namespace Arcade
{
	// the 2D tap games: TripodSpinning, CoverMe, SabreLight, ShootShoot, NewsHunt
	public static partial class Scenes
	{
		// a target with its "Id" label (TextMesh) as a child
		static GameObject LabelledTarget (string name, Transform parent)
		{
			// The target's sprite is loaded by its own name, and the label is a child holding only
			// a TextMesh and its renderer.
			GameObject g = SpriteObj (name, parent);
			Obj ("Id", g.transform, typeof (TextMesh), typeof (MeshRenderer));
			return g;
		}

		static void scene_tripodspinning ()
		{
			Module ("TripodSpinning", typeof (TripodSpinning_MainCamera));
			Obj ("TripodSpinning Layer Targets", null);
			SpriteObj ("TripodSpinning Target", null);
			// This is a SpriteRenderer with no sprite set, unlike the SpriteObj calls, which load
			// one by name.
			Obj ("TripodSpinning Base", null, typeof (SpriteRenderer));
			SpriteObj ("TripodSpinning Ball", null, typeof (Rigidbody2D));
		}

		static void scene_coverme ()
		{
			Module ("CoverMe", typeof (CoverMe_MainCamera));
			Obj ("CoverMe Layer Targets", null);
			LabelledTarget ("CoverMe Target", null);
			Obj ("CoverMe Layer Covers", null);
			Obj ("CoverMe Cover", null, typeof (SpriteRenderer));
		}

		static void scene_sabrelight ()
		{
			Module ("SabreLight", typeof (SabreLight_MainCamera));
			Obj ("SabreLight Layer Targets", null);
			LabelledTarget ("SabreLight Target", null);
			Obj ("SabreLight Trail", null);
		}

		static void scene_shootshoot ()
		{
			Module ("ShootShoot", typeof (ShootShoot_MainCamera));
			Obj ("ShootShoot Layer Targets", null);
			// Module above must run first because it creates "ShootShoot Stage"; without it, Find
			// gives null and .transform throws.
			LabelledTarget ("ShootShoot Target", GameObject.Find ("ShootShoot Stage").transform);
		}

		static void scene_newshunt ()
		{
			Module ("NewsHunt", typeof (NewsHunt_MainCamera));
			Obj ("NewsHunt Layer Targets", null);
			LabelledTarget ("NewsHunt Target", null);
		}
	}
}
