// Replacement for NGUI (headless): UIButtonMessage, the component a scene or prefab puts on a button
// to call a named method of a target object when the button is clicked (as NGUI's prefabs wire a
// button to a view method such as ServerPickerPopupView.OnOkTapped). The message goes to every
// component of the target that has the method, the way UICamera.Notify sends OnClick.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>The object whose components get the message; the button's own object when none.</summary>
	public GameObject target;

	/// <summary>The method called: taking this button's object, or taking nothing.</summary>
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		UICamera.Notify(target != null ? target : gameObject, functionName, gameObject);
	}
}
