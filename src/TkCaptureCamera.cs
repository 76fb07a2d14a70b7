/*
 * Renders captureCamera once into a temporary RenderTexture and copies the pixels into a new RGB24
 * Texture2D for the caller. The camera is enabled and given the target only during the call, and
 * the render texture is destroyed afterwards. Low-end devices get cheaper render texture settings.
 */
using UnityEngine;
using DG.Tweening;

public class TkCaptureCamera : MonoBehaviour, ITkMainGameComponent
{
    public	const	int					CapturedImageWidth			= 800;
    public	const	int					CapturedImageHeight			= 600;

    private	static	TkCaptureCamera		_instance;
    public	static	TkCaptureCamera		Instance => _instance;

    [SerializeField]
    private Camera						captureCamera;

    private	readonly	int				CameraRTAntiAliasing		= 2;

    public	void Initialise()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public	Texture2D Capture(int width, int height)
    {
        captureCamera.enabled = true;

        int antiAliasing	= CameraRTAntiAliasing;
        int depth			= 32;
        int anisoLevel		= 2;

        // Low-end devices drop multisampling, use a 24-bit depth buffer and turn off anisotropic
        // filtering.
        if (QualityHelper.DeviceQuality == DeviceQualities.LowEnd)
        {
            antiAliasing	= 1;
            depth			= 24;
            anisoLevel		= 0;
        }

        RenderTexture renderTexture = new RenderTexture(width, height, depth, RenderTextureFormat.ARGB32);
        renderTexture.filterMode	= FilterMode.Bilinear;
        renderTexture.autoGenerateMips = false;
        renderTexture.useMipMap = false;
        renderTexture.antiAliasing	= antiAliasing;
        renderTexture.anisoLevel	= anisoLevel;

        captureCamera.targetTexture = renderTexture;

        Texture2D texture = RTImage();

        captureCamera.enabled = false;
        captureCamera.targetTexture = null;
        DestroyImmediate(renderTexture);

        return	texture;
    }

    public	Texture2D Capture()
    {
        return	Capture(CapturedImageWidth, CapturedImageHeight);
    }

    Texture2D RTImage()
    {
        // ReadPixels copies from the active render texture, so it is set before reading and reset
        // to null afterwards.
        RenderTexture.active        = captureCamera.targetTexture;

        captureCamera.Render();

        // The copy has no alpha channel and no mip maps, and Apply uploads the read pixels.
        Texture2D image				= new Texture2D(captureCamera.targetTexture.width, captureCamera.targetTexture.height, TextureFormat.RGB24, false);
        image.ReadPixels(new Rect(0, 0, captureCamera.targetTexture.width, captureCamera.targetTexture.height), 0, 0);
        image.Apply();
        RenderTexture.active = null;

        captureCamera.targetTexture.Release();
        GL.ClearWithSkybox(true, captureCamera);

        return	image;
    }
}
