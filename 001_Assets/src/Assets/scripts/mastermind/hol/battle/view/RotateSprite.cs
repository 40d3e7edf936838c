/*
 * Spins this object about its Z axis: each time it is enabled it turns by a random angle between
 * -100 and 100 degrees, then a coroutine adds Speed degrees per second every frame.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.battle;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using UnityEngine;
using System.Collections;

namespace Assets.scripts.mastermind.hol.battle.view
{
	public class RotateSprite : MonoBehaviour {

		public float Speed = -1.5f; // degrees per second


		protected void OnEnable() 
		{
			// rotate by random angle at start
			transform.Rotate(0, 0, UnityEngine.Random.Range(-100f, 100f));		

			// slowly rotate each frame
			StartCoroutine(RotateSlowly());
		}
		
		IEnumerator RotateSlowly()
		{
			while (true)
			{
				// Scaling by Time.deltaTime keeps the turn rate independent of frame rate.
				transform.Rotate(0, 0, Speed * Time.deltaTime);
				yield return null;
			}
		}
    }
}
