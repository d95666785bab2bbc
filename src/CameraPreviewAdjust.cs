/*
 * Keeps a camera's viewport rect over a UI RectTransform, so the camera renders inside that area
 * of the canvas. LateUpdate recomputes it every frame, in the editor too, so it follows layout and
 * resolution changes. The rect's bottom-left corner, width and height are stored in size_actual as
 * fractions of the screen. They are found either from world corners or from a centre-anchored
 * position.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class CameraPreviewAdjust : MonoBehaviour 
{
    public Canvas canvas;
    public Camera camera_adjust;
    public RectTransform rect_base;
    Vector4 size_actual;
    Vector3[] corners;

    public bool use_corners = true;

    void Start()
    {
        LoadMode();
    }
    void LateUpdate()
    {
        if (camera_adjust && canvas && rect_base)
        {
            LoadMode();
        }
    }

    public void LoadMode()
    {
        if (use_corners)
            TransformOnBase_global_stretch_stretch(rect_base);
        else
            TransformOnBase_middle_center(rect_base);

        rect_base.gameObject.SetActive(true);
        // The camera's Rect takes normalized coordinates, 0 to 1 across the screen.
        camera_adjust.rect = new Rect(size_actual.x, size_actual.y, size_actual.z, size_actual.w);
    }

    public void TransformOnBase_global_stretch_stretch(RectTransform rect_transform)
    {
        corners = new Vector3[4];
        // corners[0] is the bottom-left corner. Dividing it by the screen size treats world units
        // as screen pixels.
        rect_transform.GetWorldCorners(corners);
        float x = corners[0].x / Screen.width;
        float y = corners[0].y / Screen.height;
        // The size is the rect's canvas units times scaleFactor. A width of 400 at scaleFactor 1.5
        // on a screen 1200 pixels wide gives 0.5.
        float x_max = (rect_transform.rect.width * canvas.scaleFactor) / Screen.width;
        float y_max = (rect_transform.rect.height * canvas.scaleFactor) / Screen.height;
        size_actual = new Vector4(x, y, x_max, y_max);
    }

    public void TransformOnBase_middle_center(RectTransform rect_transform)
    {
        // Assumes a centre anchor: anchoredPosition is measured from mid-screen, so 0.5 is added.
        // rect.xMin/yMin move this x,y from the rect's pivot point to its bottom-left corner.
        float x = 0.5f + ((rect_transform.anchoredPosition.x + rect_transform.rect.xMin) * canvas.scaleFactor) / Screen.width;
        float y = 0.5f + ((rect_transform.anchoredPosition.y + rect_transform.rect.yMin) * canvas.scaleFactor) / Screen.height;
        float x_max = (rect_transform.rect.width * canvas.scaleFactor) / Screen.width;
        float y_max = (rect_transform.rect.height * canvas.scaleFactor) / Screen.height;
        size_actual = new Vector4(x, y, x_max, y_max);
    }
}
