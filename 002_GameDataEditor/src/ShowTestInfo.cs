using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the frame rate averaged over 0.5 second windows of real time.
/// </summary>
public class ShowTestInfo : MonoBehaviour
{
    public Text info;
    const float fpsMeasurePeriod = 0.5f;
    int m_FpsAccumulator = 0;
    float m_FpsNextPeriod = 0;
    int m_CurrentFps;
    const string display = "{0} FPS"; // 帧数显示格式

    // Use this for initialization
    void Start()
    {
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
    }

    // Update is called once per frame
    void Update()
    {
        // measure average frames per second
        m_FpsAccumulator++;
        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            // Frames divided by the period, so 31 frames in 0.5 s gives 62 FPS.
            m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
            m_FpsAccumulator = 0;
            // The next boundary is moved forward by the period instead of from the current time,
            // so the windows do not drift.
            m_FpsNextPeriod += fpsMeasurePeriod;
            info.text = string.Format(display, m_CurrentFps);
        }
    }
}
