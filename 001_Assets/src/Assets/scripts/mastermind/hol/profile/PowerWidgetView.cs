/*
 * Keeps a UI widget showing a hero's class and power floating above a character in the town scene.
 * Each frame, once both a character and a town camera are set, it hides or shows the widget to
 * match the character's active state. It then projects a point above the character into viewport
 * space and maps it into the UI camera's world space.
 */
using Assets.scripts.mastermind.hol.notifications;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.profile
{
  public class PowerWidgetView : MonoBehaviour
  {
    [SerializeField]
    public UILabel PowerLabel;

    [SerializeField]
    public UILabel HeroClassLabel;

    [SerializeField]
    public InAppNotificationView NotificationView;

    private Transform _character;
    private UIWidget _widget;
    private Camera _townCamera;

    /// <summary>
    /// Starts true, so a character that is inactive when first assigned gets hidden on the next
    /// frame.
    /// </summary>
    private bool _isActive = true;

    public Camera TownCamera
    {
      set { _townCamera = value; }
    }

    private void Start()
    {
      _widget = GetComponent<UIWidget>();
    }

    public void SetPower(int power)
    {
      PowerLabel.text = power.ToString();
    }

    public void SetPower(string heroDisplayName, int power, Transform character)
    {
      HeroClassLabel.SetKey(heroDisplayName, new string[0]);
      PowerLabel.text = power.ToString();
      _character = character;
    }

    private void SetActive(bool activeState)
    {
      _widget.alpha = activeState ? 1 : 0;
      _isActive = activeState;
    }

    private void Update()
    {
      if (_character != null && _townCamera != null)
      {
        if (!_character.gameObject.activeSelf && _isActive)
        {
          SetActive(false);
          // While hidden, the widget is not repositioned.
          return;
        }
        if (_character.gameObject.activeSelf && !_isActive)
        {
          SetActive(true);
        }
        //Find actual top of model
        Vector3 heightOffset = Vector3.zero;

        if (_character.GetComponentInChildren<CapsuleCollider>() != null)
        {
          // A capsule of height 1.8 puts the anchor 2.0 units above the character's pivot.
          heightOffset = Vector3.up * (_character.GetComponentInChildren<CapsuleCollider>().height + .2f);
        }

        Vector3 onScreen = _townCamera.WorldToViewportPoint(_character.position + heightOffset);

        Camera uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
        onScreen = uiCamera.ViewportToWorldPoint(onScreen);
        // Flattened to zero depth, so the widget stays on the UI plane.
        onScreen.z = 0;

        transform.position = onScreen;
      }
    }
  }
}
