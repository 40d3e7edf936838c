/*
 * MonoBehaviour exposing a test button; its constructor, Start and Update do nothing.
 */
using mastermind.core.util;
using mastermind.gamedata.util;
using UnityEngine;

public class CommonItems : MonoBehaviour
{
	[ SerializeField ]
	public UIButton testButton;

	public CommonItems()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
