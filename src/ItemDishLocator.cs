/*
 * Shows an optional dish sprite at a spot while a character holds it. Reserve picks a random
 * unlocked food sprite, shows it by chance and records the character. Relase hides it and clears
 * the character. SetLayer only has an effect when it is called before Awake, because only Awake
 * applies the layer.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider), typeof(SpriteRenderer))]
public class ItemDishLocator : MonoBehaviour
{
	private CharacterControl _character;

	private SpriteRenderer _spriteRenderer;

	private FoodManager _foodManager;

	/// <summary>
	/// -1 means no layer is set; Awake applies only values above zero.
	/// </summary>
	private int _layerId = -1;

	private void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_foodManager = FluxCore.SingletonComponent<FoodManager>.Instance;
		_spriteRenderer.sortingOrder = 100;
		_spriteRenderer.enabled = false;
		if (_layerId > 0)
		{
			_spriteRenderer.sortingLayerID = _layerId;
		}
	}

	public void SetLayer(int layerId)
	{
		_layerId = layerId;
	}

	public bool IsReserved()
	{
		return _character != null;
	}

	public void Reserve(CharacterControl character)
	{
		_spriteRenderer.sprite = _foodManager.GetRandomUnlockedFoodSprite();
		// Random.Range with int arguments excludes the maximum, so the roll is 0 to 98. With the
		// default of 55, rolls 0 to 54 show the dish, which is 55 of the 99 values.
		_spriteRenderer.enabled = Random.Range(0, 99) < FluxCore.SingletonComponent<GameConfigurationManager>.Instance.GetIntConfiguration("Customer.PlaceDishPercentage", 55);
		_character = character;
	}

	public void Relase()
	{
		_spriteRenderer.enabled = false;
		_character = null;
	}
}
