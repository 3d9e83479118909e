/*
 * Drives the example scene through Engine.Step and checks what lands on animators, audio sources,
 * transforms, images and the label as the player looks, eats, barfs and acts, and as things turn
 * to the camera. Engine, Time and Input are static, so parallel runs are off and each test sets
 * input just before the frames meant to see it. Frames steps time, Click holds a mouse button for
 * one step, Face sets the player's yaw and Eye swaps in another main camera. Start runs on a
 * script's first step, so most tests step once before acting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a new scene, the one the example builds, in frames of an eighth of a second.
/// </summary>
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this initializer runs World's Engine.Reset
	/// before each one, undoing the timeScale, play mode and input left by the last.
	/// </summary>
	readonly World world = new World();

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step(0.125f);
		}
	}

	/// <summary>
	/// Step clears buttonsDown at its end, so a click lasts only the frame it is stepped with.
	/// </summary>
	static void Click(int button = 0)
	{
		Input.buttonsDown.Add(button);
		Frames(1);
	}

	void Face(float yaw) => this.world.camera.transform.eulerAngles = new Vector3(0, yaw, 0);

	/// <summary>
	/// A camera that takes over from the player's as Camera.main.
	/// </summary>
	Camera Eye(Vector3 position)
	{
		// Camera.main is the first enabled camera in scene order, and the player's was made first,
		// so it must be off for the new one to win.
		this.world.camera.enabled = false;
		Camera eye = new GameObject("Eye").AddComponent<Camera>();
		eye.transform.position = position;
		return eye;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}

	[Fact]
	public void LookShowsTheNameOfWhatIsInReach()
	{
		Frames(1);
		Assert.Equal((1f, "Apple"), (this.world.player.labelGroup.alpha, this.world.player.labelText.text));
		this.Face(315);
		// At yaw 315 the look meets the radio speaker's box, and the label expected is the name of
		// the radio it was given.
		Frames(1);
		Assert.Equal("Radio", this.world.player.labelText.text);
	}

	[Fact]
	public void LabelHidesForAnEmptyNameNothingInReachOrAMealInFlight()
	{
		CanvasGroup label = this.world.player.labelGroup;
		this.Face(135);
		Frames(1);
		Assert.Equal(0, label.alpha);
		this.Face(0);
		// The apple's near face is at z 1.75, so from z -1.3 it is 3.05 away and the label stays
		// hidden, while from -1.2 it is 2.95 away and shows.
		this.world.camera.transform.position = new Vector3(0, 0.6f, -1.3f);
		Frames(1);
		Assert.Equal(0, label.alpha);
		this.world.camera.transform.position = new Vector3(0, 0.6f, -1.2f);
		Frames(1);
		Assert.Equal(1, label.alpha);
		Click();
		Frames(1);
		Assert.Equal(0, label.alpha);
	}

	[Fact]
	public void EatingFliesTheMealToTheBellyAndPushesItOntoTheFoodBar()
	{
		Frames(1);
		Click();
		Assert.Equal("Eat", this.world.player.handAnimator.calls.Single());
		Assert.Equal(new[] { this.world.apple }, this.world.player.stomachContents);
		Assert.Equal("_>Apple front _>_ _>_ _>_", this.world.foodBarShows);
		Assert.Contains(this.world.player.audioSource.played.Single(), this.world.player.eatSounds);
		// Three frames after the click, 0.375 s, the apple has reached the belly yet is still
		// active; the fourth frame deactivates it.
		Frames(3);
		Near(this.world.player.bellyPosition.position, this.world.apple.transform.position);
		Assert.True(this.world.apple.gameObject.activeSelf);
		Frames(1);
		Assert.False(this.world.apple.gameObject.activeSelf);
	}

	[Fact]
	public void AFifthMealDropsTheOldestAlongTheViewWithItsHeightFlipped()
	{
		// Pitch 30 looks down, with forward (0, -0.5, 0.866); the oldest meal is expected to fly
		// along that with its y negated, at speed 1.
		this.world.camera.transform.eulerAngles = new Vector3(30, 0, 0);
		Frames(1);
		foreach (Consumable meal in new[] { this.world.apple, this.world.pear, this.world.cake, this.world.mysteryMeal, this.world.pear })
		{
			this.world.player.Eat(meal);
		}
		// Newest first: the second pear leads, and the apple, eaten first of five, has been pushed
		// out of four.
		Assert.Equal(new[] { this.world.pear, this.world.mysteryMeal, this.world.cake, this.world.pear }, this.world.player.stomachContents);
		Assert.Equal("Mystery>Pear front Cake front>Mystery Pear front>Cake front Apple front>Pear front", this.world.foodBarShows);
		Near(this.world.player.bellyPosition.position, this.world.apple.transform.position);
		Near(new Vector3(0, 0.5f, 0.866f), this.world.apple.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void BarfThrowsTheNewestMealOutAtTheBelly()
	{
		Frames(1);
		Click();
		Frames(4);
		Input.keysDown.Add("q");
		Frames(1);
		Assert.Empty(this.world.player.stomachContents);
		Assert.Equal("Apple front>_ _>_ _>_ _>_", this.world.foodBarShows);
		Assert.True(this.world.apple.gameObject.activeSelf);
		Near(this.world.player.bellyPosition.position, this.world.apple.transform.position);
		// Speed 5, as 3.5355 times the square root of 2, split evenly between forward and up.
		Near(new Vector3(0, 3.5355f, 3.5355f), this.world.apple.GetComponent<Rigidbody>().velocity);
		Assert.Equal(new[] { "Eat", "Barf" }, this.world.player.handAnimator.calls);
		Assert.Equal(1, this.world.player.barfParticles.plays);
		Assert.Contains(this.world.player.audioSource.played.Last(), this.world.player.barfSounds);
		this.Face(45);
		Frames(1);
		Click();
		// The right button barfs the pear right after it is eaten, so four frames later it is
		// still active.
		Click(1);
		Frames(4);
		Assert.True(this.world.pear.gameObject.activeSelf);
	}

	[Fact]
	public void BarfTakesTheNewestFirstAndPlaysEvenOnAnEmptyStomach()
	{
		Frames(1);
		this.world.player.Eat(this.world.apple);
		this.world.player.Eat(this.world.pear);
		this.world.player.Barf();
		Assert.Equal(new[] { this.world.apple }, this.world.player.stomachContents);
		Assert.Equal(0, this.world.apple.GetComponent<Rigidbody>().velocity.magnitude);
		Assert.Equal(5, this.world.pear.GetComponent<Rigidbody>().velocity.magnitude, 3);
		this.world.player.Barf();
		Click(1);
		Assert.Empty(this.world.player.stomachContents);
		Assert.Equal(3, this.world.player.handAnimator.calls.Count(call => call == "Barf"));
		Assert.Equal(3, this.world.player.barfParticles.plays);
		Assert.Equal(3, this.world.player.audioSource.played.Count(this.world.player.barfSounds.Contains));
	}

	[Fact]
	public void ATimedActionShowsItsProgressAndActsTheFrameAfterItsTimerGoesBelowZero()
	{
		this.Face(180);
		Frames(1);
		Click();
		Assert.Equal(new[] { "Animation=3", "Interacting=True", "ProgressSpeed=1" }, this.world.player.handAnimator.calls);
		Assert.Equal("Flipping the switch", this.world.player.progressText.text);
		this.Face(0);
		// At 0.125 s a frame the 1 s timer reaches zero after eight frames and goes below it on
		// the ninth, so the switch acts on the tenth.
		Frames(9);
		Assert.True(this.world.statue.GetComponent<SpriteRenderer>().enabled);
		Frames(1);
		Assert.False(this.world.statue.GetComponent<SpriteRenderer>().enabled);
		Assert.False(this.world.statue.enabled);
		Assert.Equal("Interacting=False", this.world.player.handAnimator.calls.Last());
	}

	[Fact]
	public void AZeroTimerActsAtOnceThroughAForwardingColliderAndNoActionDoesNothing()
	{
		this.Face(315);
		Frames(1);
		Click();
		Assert.Equal(new[] { "Animation=2", "Touch", "Interacting=False" }, this.world.player.handAnimator.calls);
		Assert.Single(this.world.radio.GetComponent<AudioSource>().played);
		Holdable toy = new GameObject("Toy").AddComponent<Holdable>();
		toy.gameObject.AddComponent<BoxCollider>();
		// The default 1 unit box spans x -1.2 to -0.2 and z 0.2 to 1.2, so the yaw 315 line of
		// sight enters it about 0.28 out, nearer than the speaker's box at about 1.75.
		toy.transform.position = new Vector3(-0.7f, 0.6f, 0.7f);
		Input.keysDown.Add("q");
		Click();
		Assert.Equal(new[] { "Animation=2", "Touch", "Interacting=False", "Barf" }, this.world.player.handAnimator.calls);
	}

	[Fact]
	public void AnActionThatThrowsIsClearedAndNotRunAgain()
	{
		int runs = 0;
		this.world.statueSwitch.unityAction.unityEvent.AddListener(() => { runs++; throw new System.InvalidOperationException(); });
		this.Face(180);
		Frames(1);
		Click();
		// Twenty frames are 2.5 s, well past the 1 s timer; Engine.Run catches the exception, and
		// the test expects the listener to have run once.
		Frames(20);
		Assert.Equal(1, runs);
	}

	[Fact]
	public void TheToyBoxSpawnsACopyOfItsToy()
	{
		this.Face(270);
		Frames(1);
		Click();
		Frames(6);
		GameObject copy = Engine.objects.Single(o => o.name == "Toy(Clone)");
		Assert.Equal("Toy", copy.GetComponent<Holdable>().name);
		// Instantiate copies each component memberwise, so the clone keeps the toy's component
		// name and the position (-2, 0, 0).
		Near(new Vector3(-2, 0, 0), copy.transform.position);
	}

	[Fact]
	public void ToggleEnabledFlipsABehaviourOrElseARenderer()
	{
		UnityEventHelper helper = this.world.statue.GetComponent<UnityEventHelper>();
		helper.ToggleEnabled("Faceyroo");
		helper.ToggleEnabled("SpriteRenderer");
		Assert.False(this.world.statue.enabled);
		Assert.False(this.world.statue.GetComponent<SpriteRenderer>().enabled);
		helper.ToggleEnabled("SpriteRenderer");
		Assert.True(this.world.statue.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void TheFoodBarStartsHiddenAndAnimatesEachSlotToItsNextSprite()
	{
		FoodBar bar = this.world.player.foodBar;
		Frames(1);
		Assert.Equal("_>_ _>_ _>_ _>_", this.world.foodBarShows);
		Assert.Equal(new[] { "AtButt=True" }, bar.foodImages[3].animator.calls);
		bar.PushConsumable(this.world.apple);
		bar.PushConsumable(this.world.pear);
		// Each push moves every slot's next sprite to previous and shifts the row right, so slot
		// one goes Apple>Pear and slot two takes the apple.
		Assert.Equal("Apple front>Pear front _>Apple front _>_ _>_", this.world.foodBarShows);
		bar.PushConsumableLeft();
		Assert.Equal("Pear front>Apple front Apple front>_ _>_ _>_", this.world.foodBarShows);
		Assert.All(bar.foodImages, slot => Assert.Equal(new[] { "PushRight", "PushRight", "PushLeft" }, slot.animator.calls.TakeLast(3)));
	}

	[Fact]
	public void AMealShowsTheSideTurnedToTheCamera()
	{
		Camera eye = this.Eye(new Vector3());
		// The apple at (0, 0.6, 2) faces the origin: from the origin it shows its front, from
		// either side its side sprite, mirrored from +x, and from z 4 its back.
		Vector3[] views = { new Vector3(0, 0.6f, 0), new Vector3(2, 0.6f, 2), new Vector3(-2, 0.6f, 2), new Vector3(0, 0.6f, 4) };
		Assert.Equal(new[] { "Apple front", "Apple side mirrored", "Apple side", "Apple back" }, views.Select(view =>
		{
			eye.transform.position = view;
			Frames(1);
			return World.Shows(this.world.apple.cubeyDude);
		}));
		Assert.Equal("Apple front", this.world.apple.sprite.name);
		eye.transform.position = new Vector3(1.414f, 0.6f, -3.414f);
		Frames(1);
		Assert.Equal("Mystery mirrored", World.Shows(this.world.mysteryMeal.cubeyDude));
	}

	[Fact]
	public void TopAndBottomSpritesLoseCloseCallsAndAreSkippedWhenMissing()
	{
		Camera eye = this.Eye(new Vector3(2, 3, 0));
		Frames(1);
		Assert.Equal("Cake top", World.Shows(this.world.cake.cubeyDude));
		eye.transform.position = new Vector3(2, -2, 0);
		Frames(1);
		Assert.Equal("Cake bottom", World.Shows(this.world.cake.cubeyDude));
		// Here the eye is about 47 degrees above the cake, on its front side, close enough to 45
		// that the front wins over the top.
		eye.transform.position = new Vector3(-0.046f, 2.794f, 0);
		Frames(1);
		Assert.Equal("Cake front", World.Shows(this.world.cake.cubeyDude));
		// A frame from behind first makes the apple show its back, so the next check sees a
		// change; from nearly straight above, with no top sprite, it shows its front.
		eye.transform.position = new Vector3(0, 0.6f, 4);
		Frames(1);
		eye.transform.position = new Vector3(0, 3, 1.9f);
		Frames(1);
		Assert.Equal("Apple front", World.Shows(this.world.apple.cubeyDude));
	}

	[Fact]
	public void SpritesBillboardUprightWithAngleLimitOrSnapToTheCamera()
	{
		this.Eye(new Vector3(0, 2, 0));
		Frames(1);
		Near(new Vector3(0, 180, 0), this.world.apple.cubeyDude.spriteTransform.eulerAngles);
		// The eye is 2 units along -x and 1.4 up from the cake, so the sprite pitches up by
		// atan(1.4 / 2), about 35 degrees, read back as 325.008.
		Near(new Vector3(325.008f, 270, 0), this.world.cake.cubeyDude.spriteTransform.eulerAngles);
		Transform pear = this.world.pear.transform;
		Near((new Vector3(0, 2, 0) - pear.position).normalized, this.world.pear.cubeyDude.spriteTransform.forward);
	}

	[Fact]
	public void OutsidePlayModeEachRenderingCameraTurnsTheSpriteButThePreRenderCamera()
	{
		Camera eye = this.Eye(new Vector3(0, 0.6f, 4));
		this.world.camera.enabled = true;
		// Out of play mode Step skips Start, Update and coroutines but still sends OnRenderObject
		// once for each enabled camera, the player's first and the eye last.
		Application.isPlaying = false;
		Frames(1);
		Assert.Equal("Apple back", World.Shows(this.world.apple.cubeyDude));
		eye.gameObject.name = "PreRenderCamera";
		Frames(1);
		Assert.Equal("Apple front", World.Shows(this.world.apple.cubeyDude));
	}

	[Fact]
	public void OnlyTheCubeFaceTurnedToTheCameraIsActive()
	{
		string[] Faces() => this.world.cubeFaces.Where(f => f.gameObject.activeSelf).Select(f => f.gameObject.name).ToArray();
		Frames(1);
		Assert.Equal(new[] { "Cube back" }, Faces());
		this.Eye(new Vector3(0, 0.6f, 12));
		Frames(1);
		Assert.Equal(new[] { "Cube front" }, Faces());
	}

	[Fact]
	public void FaceyrooTurnsToTheCameraOnTheFlaggedAxesOnly()
	{
		this.world.statue.transform.eulerAngles = new Vector3(0, 90, 20);
		Frames(1);
		// From the statue at (0, 2, -6) the camera at (0, 0.6, 0) lies 6 ahead and 1.4 down, so
		// pitch is atan(1.4 / 6), 13.134 degrees; yaw goes to 0 and the roll of 20 stays, as onZ
		// is off.
		Near(new Vector3(13.134f, 0, 20), this.world.statue.transform.eulerAngles);
	}

	[Fact]
	public void FaceyrooTakesUpFromUpTransformThenUpContextThenLocalUpThenTheWorld()
	{
		Faceyroo statue = this.world.statue;
		statue.onZ = true;
		statue.transform.eulerAngles = new Vector3(0, 0, 90);
		// With onZ on the roll follows the first up source present: localUp keeps the statue's own
		// 90, an upContext rolled 270 overrides it, an upTransform one unit along +x overrides
		// both back to 90, and with none the world up gives 0.
		statue.localUp = true;
		Frames(1);
		Assert.Equal(90, statue.transform.eulerAngles.z, 2);
		statue.upContext = new GameObject("Context").transform;
		statue.upContext.eulerAngles = new Vector3(0, 0, 270);
		Frames(1);
		Assert.Equal(270, statue.transform.eulerAngles.z, 2);
		statue.upTransform = new GameObject("Up").transform;
		statue.upTransform.position = statue.transform.position + new Vector3(1, 0, 0);
		Frames(1);
		Assert.Equal(90, statue.transform.eulerAngles.z, 2);
		statue.upTransform = statue.upContext = null;
		statue.localUp = false;
		Frames(1);
		Assert.Equal(0, statue.transform.eulerAngles.z, 2);
	}

	[Fact]
	public void HeadBobsWhileWalkingAndSitsAtMidpointWhenStillOrPaused()
	{
		Transform head = this.world.camera.transform;
		Input.axes["Vertical"] = 1;
		Frames(1);
		Assert.Equal(0.6f, head.localPosition.y, 4);
		Frames(1);
		Assert.Equal(0.6f + Mathf.Sin(1.5f) * 0.05f, head.localPosition.y, 4);
		// A zero timeScale makes deltaTime zero, and the head is expected back at the midpoint.
		Time.timeScale = 0;
		Frames(1);
		Assert.Equal(0.6f, head.localPosition.y, 4);
		Time.timeScale = 1;
		Frames(1);
		Input.axes["Vertical"] = 0;
		Frames(1);
		Assert.Equal(0.6f, head.localPosition.y, 4);
	}

	[Fact]
	public void KeepUprightHoldsTheStartingPitchAndRollWithYawFree()
	{
		Frames(1);
		// From (5, 2, 5) the camera at the origin lies toward yaw 225; the 15 degree roll and zero
		// pitch are held.
		Near(new Vector3(0, 225, 15), this.world.sunflower.transform.eulerAngles);
	}

	[Fact]
	public void RandomAudioSourceWaitsForItsClipUnlessItOverlaps()
	{
		AudioSource source = this.world.tunes.GetComponent<AudioSource>();
		this.world.tunes.playOnWake = true;
		// The wake play happens in the first step, at time 0.125, so a clip of the default length
		// 1 plays until 1.125.
		Frames(1);
		Assert.Single(source.played);
		this.world.tunes.Play();
		Assert.Single(source.played);
		this.world.tunes.overlapSounds = true;
		this.world.tunes.Play();
		this.world.tunes.overlapSounds = false;
		// Eight frames bring time to exactly 1.125, and isPlaying needs time below that, so the
		// last Play goes through for a count of three.
		Frames(8);
		this.world.tunes.Play();
		Assert.Equal(3, source.played.Count);
		Assert.All(source.played, clip => Assert.Contains(clip, this.world.tunes.sounds));
		Assert.Equal(source.played.Last(), source.clip);
	}
}
