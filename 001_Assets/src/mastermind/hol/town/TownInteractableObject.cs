/*
 * Serializable record linking an interactable type to its scene object, label and collider.
 * SetActive toggles the object and label together but leaves the collider field alone.
 */
using System;
using UnityEngine;

namespace mastermind.hol.town
{
	[Serializable]
	public class TownInteractableObject
	{
		public TownInteractable InteractableType;
		public GameObject SceneObject;
		public GameObject LabelObject;
		public Collider ColliderComponent;
		
		public void SetActive(bool active)
		{
			SceneObject.SetActive(active);
			LabelObject.SetActive(active);
		}
	}
}
