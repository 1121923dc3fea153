/*
 * Runs a 10-second countdown on an Image's fill. GainVedioInfo reuses or adds a controller on the
 * image, refills it and arms the callback. Update drains fillAmount each frame and fires the
 * callback once at zero. StopRemain disarms the controller and empties the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class VedioTimeController : MonoBehaviour
{
    private const float RemainTime = 10;

    private Image remainImage;
    private float timer;
    private CommonWorkFlow.Callback endCallback;

    public static void GainVedioInfo(Image image, CommonWorkFlow.Callback callback)
    {
        VedioTimeController controller = image.GetComponent<VedioTimeController>();
        if (controller == null)
        {
            controller = image.gameObject.AddComponent<VedioTimeController>();
        }
        controller.remainImage = image;
        controller.timer = RemainTime;
        controller.endCallback = callback;
        image.fillAmount = 1;
    }

    public static void StopRemain(Image image)
    {
        VedioTimeController controller = image.GetComponent<VedioTimeController>();
        if (controller != null)
        {
            controller.endCallback = null;
        }
        image.fillAmount = 0;
    }

    void Update()
    {
        if (endCallback == null)
        {
            return;
        }
        timer -= Time.deltaTime;
        remainImage.fillAmount = timer / RemainTime;
        if (timer <= 0)
        {
            // The callback is cleared before it is called, so a callback that restarts the
            // countdown through GainVedioInfo keeps its new callback.
            CommonWorkFlow.Callback callback = endCallback;
            endCallback = null;
            remainImage.fillAmount = 0;
            callback();
        }
    }
}
