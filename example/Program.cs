// Plays the engine's part for one small scene of the game's own scripts on the engine stand-in:
// the player picks up a tomahawk, throws it at a tree, and the tree falls.
using System;
using UnityEngine;

var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
cameraObject.AddComponent<Camera>();
cameraObject.AddComponent<AudioSource>();
var reticle = cameraObject.AddComponent<ShooterGameCamera>();
reticle.reticle = new Texture2D(32, 32);

var player = new GameObject("Player");
player.AddComponent<SphereCollider>();
player.AddComponent<Player>();
var throwClip = new AnimationClip { name = "throw", length = 0.5f };
player.AddComponent<Animation>().AddClip(throwClip, throwClip.name);
var hand = new GameObject("Hand");
hand.transform.parent = player.transform;
hand.transform.position = new Vector3(0.3f, 1.5f, 0.5f);
var aim = new GameObject("Aim");
aim.transform.position = new Vector3(0, 2, 6);

var tomahawkPrefab = new GameObject("Tomahawk");
var flying = tomahawkPrefab.AddComponent<Tomahawk>();
flying.source = tomahawkPrefab.AddComponent<AudioSource>();
flying.hit_sound = new AudioClip { name = "thud", length = 0.5f };
Engine.Prefab(tomahawkPrefab);

var controls = player.AddComponent<TomahawkControls>();
controls.script = reticle;
controls.throw_anim = throwClip;
controls.animation_bone = hand.transform;
controls.aim_at = aim.transform;
controls.in_hand = hand;
controls.tomahawk_prefab = tomahawkPrefab;

var pickup = new GameObject("Pickup");
pickup.AddComponent<AudioSource>().clip = new AudioClip { name = "pickup", length = 1 };
var pickupScript = pickup.AddComponent<PickupTomahawk>();
pickupScript.player = player;
pickupScript.tomahawk = new GameObject("Tomahawk on the ground");
pickupScript.text = new GameObject("Pick up text");

var tree = new GameObject("Tree");
tree.transform.position = new Vector3(0, 1, 6);
tree.AddComponent<SphereCollider>().radius = 1.5f;
tree.AddComponent<AudioSource>().clip = new AudioClip { name = "creak", length = 1 };
var log = tree.AddComponent<logscript>();

Engine.Step();
Console.WriteLine($"Before the pickup: tomahawk in hand {hand.active}, reticle shown {reticle.show_reticle}");

pickup.SendMessage("OnTriggerEnter", player.collider);
Engine.Step();
Console.WriteLine($"Picked up: has tomahawk {controls.has_tomahawk}, in hand {hand.active}, reticle shown {reticle.show_reticle}");

Input.SetButton("Fire1", true);
Engine.Step();
Input.SetButton("Fire1", false);
Console.WriteLine($"Fire1: throw playing {controls.animation.IsPlaying("throw")}");

player.SendMessage("eventThrow");
Console.WriteLine($"Thrown: tomahawk in hand {hand.active}");
for (int frame = 0; frame < 100 && !log.tree_was_hit; frame++) Engine.Step();
Console.WriteLine($"Tree hit: {log.tree_was_hit}");

Engine.Step(110);
Console.WriteLine($"Tree tipped over: {log.times_rotated} steps, leaning {(tree.transform.rotation * Vector3.up).x:F2} to the side");
Console.WriteLine($"A new tomahawk in hand: {hand.active}");
