/*
 * Holds one food bar slot's two images and its animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodImage : MonoBehaviour
{
	public Image previousImage;
	public Image nextImage;
	public Animator animator;
}
