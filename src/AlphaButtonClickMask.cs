using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
    protected Image _image;

    public void Start()
    {
        _image = GetComponent<Image>();
        // This throws if the Image has no sprite.
        Texture2D texture = _image.sprite.texture;

        var hadError = false;
        if (texture != null)
        {
            try
            {
                // this throws an exception when texture is not readable
                // (http://docs.unity3d.com/ScriptReference/Texture2D.GetPixels.html)
                texture.GetPixels32();
            }
            catch (UnityException e)
            {
                Debug.LogError(e.Message);
                hadError = true;
            }
        }
        else
        {
            hadError = true;
        }

        if (hadError)
        {
            Debug.LogError("This script need an Image with a readbale Texture2D to work.");
        }
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 local;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out local);
        // The local point is measured from the pivot, so adding the pivot to the local point over
        // the rect size maps it to 0 to 1; with a centre pivot and a width of 200, a local x of -50 gives 0.25.
        var percent = new Vector2(_image.rectTransform.pivot.x + local.x / _image.rectTransform.rect.width, _image.rectTransform.pivot.y + local.y / _image.rectTransform.rect.height);
        // The fraction is placed inside the sprite's own rectangle so atlas sprites sample their
        // region, then divided by the texture size to get UV coordinates.
        var pos = new Vector2(_image.sprite.rect.x + percent.x * _image.sprite.rect.width , _image.sprite.rect.y + percent.y * _image.sprite.rect.height);
        pos.x /= _image.sprite.texture.width;
        pos.y /= _image.sprite.texture.height;
        var alpha = _image.sprite.texture.GetPixelBilinear(pos.x,pos.y).a;
        // Clicks land only where alpha is above 0.1, so nearly transparent edges let clicks pass
        // through to what is behind.
        return alpha > 0.1f; //fail on totaly transparent pixels
    }
}
