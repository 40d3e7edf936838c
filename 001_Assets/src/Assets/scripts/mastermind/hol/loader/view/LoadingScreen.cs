/*
 * Shows a loading image that fits the screen shape. On enable it loads a resource texture, makes a
 * copy and shows the copy through the NGUI texture. On disable it clears that texture, destroys
 * the copy and unloads the resource.
 */
using System;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.loader.view
{
  public class LoadingScreen : MonoBehaviour
  {
    private const string LoadingScreen_16_9 = "LoadingScreen_16_9";
    private const string LoadingScreen_4_3 = "LoadingScreen_4_3";

    [SerializeField]
    public UITexture LoadingScreenTexture;
    private Texture _textureResource;
    private Texture _texture;

    protected void OnEnable()
    {
      float screenRatio = NGUITools.screenSize.x / NGUITools.screenSize.y;

      // if texture is 16x9
      String loadScreenName = LoadingScreen_16_9;

      // if texture is 4x3
      if (screenRatio < 1.5f)
      {
        loadScreenName = LoadingScreen_4_3;
      }

      _textureResource = Resources.Load<Texture>(loadScreenName);
      _texture = Instantiate(_textureResource) as Texture;
      LoadingScreenTexture.mainTexture = _texture;
    }

    protected void OnDisable()
    {
      LoadingScreenTexture.mainTexture = null;

      Destroy(_texture);
      Resources.UnloadAsset(_textureResource);
    }
  }
}
