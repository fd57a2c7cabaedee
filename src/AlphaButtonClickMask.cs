/*
 * Makes clicks on an Image count only where its sprite is mostly opaque. Unity's UI raycaster
 * calls IsRaycastLocationValid for each hit, and that method maps the screen point into the
 * sprite's texture and tests the alpha there. Start caches the Image and probes GetPixels32 once,
 * so a texture without read access is reported as an error at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{

    protected Image _image;

    // Use this for initialization
    public void Start()
    {
        _image = GetComponent<Image>();
        Texture2D texture = _image.sprite.texture;
        bool isError = false;

        if (texture != null)
        {
            try
            {
                texture.GetPixels32();
            }
            catch (UnityException e)
            {
                Debug.LogError(e.Message);
                isError = true;
            }
        }
        else
        {
            isError = true;
        }

        if (isError)
        {
            Debug.LogError("This script need an Image with a readbale Texture2D to work.");
        }
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out local);


        Vector2 pivot = _image.rectTransform.pivot;
        // The local point is measured from the pivot, so adding the pivot gives 0..1 across the
        // rect; for example, pivot 0.5 and local x 25 in a 100-wide rect gives 0.75.
        Vector2 normalizedLocal = new Vector2(pivot.x + local.x / _image.rectTransform.rect.width, pivot.y + local.y / _image.rectTransform.rect.height);

        // This scales into the sprite's sub-rect in texture pixels, then divides by the texture
        // size to get the 0..1 coordinates that GetPixelBilinear expects.
        Vector2 pos = new Vector2(_image.sprite.rect.x + normalizedLocal.x * _image.sprite.rect.width, _image.sprite.rect.y + normalizedLocal.y * _image.sprite.rect.height);
        pos.x /= _image.sprite.texture.width;
        pos.y /= _image.sprite.texture.height;

        return _image.sprite.texture.GetPixelBilinear(pos.x, pos.y).a > 0.1f;
    }
}
