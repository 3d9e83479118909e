// The scene that the engine would load, built in code on the stand-in in stubs/UnityEngine: the
// player in the middle, eight things within reach around it, and more to look at further off.
// Sprites and clips are named blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class World
{
	public readonly Camera camera;
	public readonly Interacter player;
	public readonly Consumable apple, pear, cake, mysteryMeal;
	public readonly UnityEventInteractable statueSwitch, radio;
	public readonly RandomAudioSource tunes;
	public readonly Faceyroo statue, sunflower;
	public readonly CubeyV2 cube;

	public World()
	{
		// Reset must come first: each GameObject adds itself to Engine.objects as it is made, so
		// without it a second World would sit beside the first, and the input, time and play mode
		// left by an earlier run would carry over.
		Engine.Reset();
		// The player is the camera's own object: HeadBob, Interacter, the barf particles and the
		// audio source all go on it, so they share the eye's transform.
		this.camera = Add<Camera>("Player", new Vector3(0, 0.6f, 0));
		this.camera.gameObject.AddComponent<HeadBob>();
		this.player = this.camera.gameObject.AddComponent<Interacter>();
		this.player.labelGroup = Add<CanvasGroup>("Label", new Vector3());
		this.player.labelText = this.player.labelGroup.gameObject.AddComponent<Text>();
		this.player.progressBarGroup = Add<CanvasGroup>("Progress bar", new Vector3());
		this.player.progressText = this.player.progressBarGroup.gameObject.AddComponent<Text>();
		this.player.handAnimator = Add<Animator>("Hand", new Vector3());
		this.player.foodBar = Add<FoodBar>("Food bar", new Vector3());
		this.player.foodBar.foodImages = Enumerable.Range(1, 4).Select(i => Add<FoodImage>("Slot " + i, new Vector3())).ToArray();
		foreach (FoodImage slot in this.player.foodBar.foodImages)
		{
			// Each slot carries two Images with previousImage added first, so GetComponent<Image>
			// on a slot finds only previousImage.
			slot.previousImage = slot.gameObject.AddComponent<Image>();
			slot.nextImage = slot.gameObject.AddComponent<Image>();
			slot.animator = slot.gameObject.AddComponent<Animator>();
		}
		this.player.barfParticles = this.camera.gameObject.AddComponent<ParticleSystem>();
		// The belly starts 0.4 below the eye, and transforms have no parents here, so the program
		// moves it by the same walk as the eye.
		this.player.bellyPosition = new GameObject("Belly").transform;
		this.player.bellyPosition.position = new Vector3(0, 0.2f, 0);
		this.player.audioSource = this.camera.gameObject.AddComponent<AudioSource>();
		this.player.eatSounds = Clips("eat", 3);
		this.player.barfSounds = Clips("barf", 2);

		// Meals stand at yaw 0, 45, 90 and 135, so facing yaw N puts the thing built at N straight
		// ahead; the apple lands at (0, 0.6, 2).
		this.apple = Meal("Apple", 0);
		this.apple.cubeyDude.angleLimit = true;
		this.pear = Meal("Pear", 45);
		this.pear.cubeyDude.angleBehavior = CubeyDude.AngleBehavior.AngleSnappy;
		this.cake = Meal("Cake", 90);
		this.cake.cubeyDude.topSprite = new Sprite { name = "Cake top" };
		this.cake.cubeyDude.bottomSprite = new Sprite { name = "Cake bottom" };
		// With an empty name the object is called Nameless, so the side sprites built for it are
		// Nameless front, side and back, while the component's own name stays empty.
		this.mysteryMeal = Meal("", 135);
		this.mysteryMeal.SetSprite(new Sprite { name = "Mystery" });

		this.statue = Add<Faceyroo>("Statue", new Vector3(0, 2, -6));
		this.statue.targetTransform = this.statue.transform;
		this.statue.onX = this.statue.onY = true;
		this.statue.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Statue" };
		// The helper shares the statue's object because GetComponent(string) searches only the
		// object it is called on, and the switch's listeners name the statue's components by type.
		UnityEventHelper helper = this.statue.gameObject.AddComponent<UnityEventHelper>();
		this.statueSwitch = Thing<UnityEventInteractable>("Statue switch", 180);
		this.statueSwitch.unityAction = new UnityEventAction
		{
			name = "Flipping the switch", animation = Action.Animation.Fiddle, timer = 1, unityEvent = new UnityEvent(),
		};
		this.statueSwitch.unityAction.unityEvent.AddListener(() => helper.ToggleEnabled("SpriteRenderer"));
		this.statueSwitch.unityAction.unityEvent.AddListener(() => helper.ToggleEnabled("Faceyroo"));

		this.radio = Thing<UnityEventInteractable>("Radio", 225);
		this.radio.gameObject.AddComponent<AudioSource>();
		this.tunes = this.radio.gameObject.AddComponent<RandomAudioSource>();
		this.tunes.sounds = Clips("tune", 3);
		this.radio.unityAction = new UnityEventAction
		{
			name = "Tuning in", animation = Action.Animation.Touch, timer = 0, unityEvent = new UnityEvent(),
		};
		this.radio.unityAction.unityEvent.AddListener(this.tunes.Play);
		// A second box, at yaw 315 apart from the radio's own at 225, whose interactable is the
		// radio; the tests expect the label Radio when looking at it.
		InteractionCollider speaker = Add<InteractionCollider>("Radio speaker", Around(315));
		speaker.interactable = this.radio;
		speaker.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);

		ThingGiver toyBox = Thing<ThingGiver>("Toy box", 270);
		// The toy has no BoxCollider, so Physics.Raycast never hits it; it is the thing the toy
		// box's action holds, and the tests find copies of it named Toy(Clone).
		Holdable toy = Add<Holdable>("Toy", new Vector3(-2, 0, 0));
		toy.name = "Toy";
		toyBox.giveThingAction = new ThingGiver.GiveThingAction
		{
			name = "Rummaging", animation = Action.Animation.Touch, timer = 0.5f, thing = toy,
		};

		this.cube = Add<CubeyV2>("Cube", new Vector3(0, 0.6f, 6));
		this.cube.front = Face("front");
		this.cube.back = Face("back");
		this.cube.left = Face("left");
		this.cube.right = Face("right");
		this.cube.up = Face("up");
		this.cube.down = Face("down");

		this.sunflower = Add<Faceyroo>("Sunflower", new Vector3(5, 2, 5));
		this.sunflower.targetTransform = this.sunflower.transform;
		this.sunflower.transform.eulerAngles = new Vector3(0, 0, 15);
		this.sunflower.onX = this.sunflower.onY = this.sunflower.onZ = true;
		this.sunflower.gameObject.AddComponent<KeepUpright>();
	}

	/// <summary>
	/// Each food bar slot as the sprite it leaves, then the sprite it shows; _ where it shows none.
	/// </summary>
	public string foodBarShows => string.Join(" ", this.player.foodBar.foodImages.Select(slot => Shown(slot.previousImage) + ">" + Shown(slot.nextImage)));

	/// <summary>
	/// A missing sprite gives a null name, which concatenates as empty; a negative X scale adds
	/// mirrored.
	/// </summary>
	public static string Shows(CubeyDude dude) =>
		dude.spriteRenderer.sprite?.name + (dude.spriteTransform.localScale.x < 0 ? " mirrored" : "");

	static string Shown(Image image) => image.enabled ? image.sprite.name : "_";

	public Transform[] cubeFaces => new[] { this.cube.front, this.cube.back, this.cube.left, this.cube.right, this.cube.up, this.cube.down };

	/// <summary>
	/// A point at eye height, two units from the player's start at the given yaw.
	/// </summary>
	static Vector3 Around(float yaw)
	{
		// Sine goes to x and cosine to z, as with a transform's forward at that yaw: yaw 90 gives
		// (2, 0.6, 0), straight ahead of a camera turned to 90.
		double radians = yaw * System.Math.PI / 180;
		return new Vector3((float)System.Math.Sin(radians) * 2, 0.6f, (float)System.Math.Cos(radians) * 2);
	}

	static T Add<T>(string name, Vector3 position) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = position;
		return gameObject.AddComponent<T>();
	}

	static T Thing<T>(string name, float yaw) where T : Interactable, new()
	{
		// Object and component names are separate, so an empty name still gives the object a
		// readable name while the component keeps the empty one.
		T thing = Add<T>(name == "" ? "Nameless" : name, Around(yaw));
		thing.name = name;
		thing.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		return thing;
	}

	/// <summary>
	/// A meal turned to face the player, with its sprite shown by a sprite object of its own.
	/// </summary>
	static Consumable Meal(string name, float yaw)
	{
		Consumable meal = Thing<Consumable>(name, yaw);
		// Turned 180 past its own yaw so its front faces back toward the origin.
		meal.transform.eulerAngles = new Vector3(0, yaw + 180, 0);
		meal.gameObject.AddComponent<Rigidbody>();
		meal.collider = meal.GetComponent<BoxCollider>();
		meal.cubeyDude = meal.gameObject.AddComponent<CubeyDude>();
		meal.cubeyDude.sprites = new[] { "front", "side", "back" }.Select(side => new Sprite { name = meal.gameObject.name + " " + side }).ToArray();
		// The sprite sits on an object of its own at the meal's position, so turning or mirroring
		// it leaves the meal's transform alone.
		meal.cubeyDude.spriteRenderer = Add<SpriteRenderer>(meal.gameObject.name + " sprite", meal.transform.position);
		meal.cubeyDude.spriteTransform = meal.cubeyDude.spriteRenderer.transform;
		return meal;
	}

	static Transform Face(string side)
	{
		Transform face = new GameObject("Cube " + side).transform;
		face.position = new Vector3(0, 0.6f, 6);
		return face;
	}

	static AudioClip[] Clips(string name, int count) =>
		Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToArray();
}
