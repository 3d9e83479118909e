// The start: builds the scene, then runs one frame of 0.1 s for each line read from standard input
// and prints what the player sees and hears in it.
//   w a s d     hold the Vertical and Horizontal axes and walk, a unit a second
//   click       left mouse button      rclick    right mouse button
//   q           the q key              turn N    turn by N degrees of yaw
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

World world = new World();
Transform eye = world.camera.transform;
bool acting = false;
int known = Engine.objects.Count;
string line;
for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float Held(string plus, string minus) => (words.Contains(plus) ? 1 : 0) - (words.Contains(minus) ? 1 : 0);
	Input.axes["Vertical"] = Held("w", "s");
	Input.axes["Horizontal"] = Held("d", "a");
	if (words.Contains("click")) Input.buttonsDown.Add(0);
	if (words.Contains("rclick")) Input.buttonsDown.Add(1);
	if (words.Contains("q")) Input.keysDown.Add("q");
	int turn = Array.IndexOf(words, "turn");
	if (turn >= 0 && turn + 1 < words.Length && float.TryParse(words[turn + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float yaw))
	{
		eye.eulerAngles = eye.eulerAngles + new Vector3(0, yaw, 0);
	}
	Vector3 walk = (eye.forward * Input.axes["Vertical"] + eye.right * Input.axes["Horizontal"]) * 0.1f;
	eye.position = eye.position + walk;
	world.player.bellyPosition.position = world.player.bellyPosition.position + walk;

	Engine.Step(0.1f);

	List<string> seen = new List<string> { FormattableString.Invariant($"{frame}: eye height {eye.position.y:0.###}") };
	if (world.player.labelGroup.alpha == 1) seen.Add($"label \"{world.player.labelText.text}\"");
	acting = world.player.handAnimator.calls.Aggregate(acting, (was, call) => call.StartsWith("Interacting=") ? call.EndsWith("True") : was);
	if (acting) seen.Add($"progress \"{world.player.progressText.text}\"");
	seen.Add("bar " + world.foodBarShows);
	foreach (Animator animator in Engine.Active<Animator>().Where(a => a.calls.Any()))
	{
		seen.Add(animator.gameObject.name + " " + string.Join(",", animator.calls));
		animator.calls.Clear();
	}
	foreach (AudioSource source in Engine.Active<AudioSource>().Where(a => a.played.Any()))
	{
		seen.Add(source.gameObject.name + " plays " + string.Join(",", source.played.Select(clip => clip.name)));
		source.played.Clear();
	}
	if (world.player.barfParticles.plays > 0) seen.Add("barf particles");
	world.player.barfParticles.plays = 0;
	foreach (CubeyDude dude in Engine.Active<CubeyDude>())
	{
		Vector3 velocity = dude.GetComponent<Rigidbody>().velocity;
		seen.Add(World.Shows(dude) + (velocity.magnitude > 0 ? " thrown " + Format(velocity) : ""));
	}
	seen.Add(string.Join(" ", world.cubeFaces.Where(face => face.gameObject.activeSelf).Select(face => face.gameObject.name)));
	foreach (Faceyroo facing in Engine.Active<Faceyroo>())
	{
		seen.Add($"{facing.gameObject.name} {Format(facing.targetTransform.eulerAngles)}{(facing.enabled ? "" : " still")}");
	}
	if (!world.statue.GetComponent<SpriteRenderer>().enabled) seen.Add("Statue hidden");
	seen.AddRange(Engine.objects.Skip(known).Select(spawned => "spawned " + spawned.name));
	known = Engine.objects.Count;
	Console.WriteLine(string.Join(" | ", seen));
}

static string Format(Vector3 v) => FormattableString.Invariant($"({v.x:0.#}, {v.y:0.#}, {v.z:0.#})");
