using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the stomach as a row of slots; each slot animates from its previous sprite to its next one
/// when the contents shift.
/// </summary>
public class FoodBar : MonoBehaviour
{
	public FoodImage[] foodImages;

	// Start is called before the first frame update
	public void Start()
	{
		// Both images start hidden so empty slots show nothing until something is pushed.
		foreach (FoodImage foodImage in this.foodImages)
		{
			foodImage.previousImage.enabled = false;
			foodImage.nextImage.enabled = false;
		}

		// Artistic liberties help explain what is going on.
		this.foodImages[this.foodImages.Length - 1].animator.SetBool("AtButt", true);
	}

	// Add a consumable to the top of the foodbar's stomach
	public void PushConsumable(Consumable consumable)
	{
		// Push all food elements down.
		for (int i = this.foodImages.Length - 1; i >= 0; i--)
		{
			// Walks from the back so each slot still reads its neighbour's old sprite before that
			// neighbour is overwritten.
			FoodImage food = this.foodImages[i];
			food.previousImage.sprite = food.nextImage.sprite;
			// A slot whose sprite is null stays hidden rather than drawing an empty image.
			food.previousImage.enabled = food.previousImage.sprite != null;
			if (i == 0)
			{
				// "Push" the new item to the top
				food.nextImage.sprite = consumable.sprite;
				food.nextImage.enabled = food.nextImage.sprite != null;
			}
			else
			{
				// Anything in the last slot is dropped here, in step with the stomach list losing
				// its fifth item.
				FoodImage previousFood = this.foodImages[i - 1];
				food.nextImage.sprite = previousFood.nextImage.sprite;
				food.nextImage.enabled = food.nextImage.sprite != null;
			}

			food.animator.SetTrigger("PushRight");
		}
	}

	public void PushConsumableLeft()
	{
		// Walks from the front so each slot copies its neighbour behind before that neighbour is
		// cleared.
		for (int i = 0; i < this.foodImages.Length; i++)
		{
			FoodImage food = this.foodImages[i];
			food.previousImage.sprite = food.nextImage.sprite;
			food.previousImage.enabled = food.previousImage.sprite != null;

			// The last slot has nothing behind it, so it empties.
			if (i == this.foodImages.Length - 1)
			{
				food.nextImage.sprite = null;
				food.nextImage.enabled = false;
			}
			else
			{
				FoodImage previousFood = this.foodImages[i + 1];
				food.nextImage.sprite = previousFood.nextImage.sprite;
				food.nextImage.enabled = food.nextImage.sprite != null;
			}

			food.animator.SetTrigger("PushLeft");
		}
	}
}
