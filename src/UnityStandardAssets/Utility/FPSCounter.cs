/*
 * Counts frames over half-second windows and shows the rate with the first letter of the current
 * quality level name, coloured by speed.
 */
using System;
using TMPro;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    [RequireComponent(typeof (TextMeshProUGUI))]
    public class FPSCounter : MonoBehaviour
    {
        const float fpsMeasurePeriod = 0.5f;
        const string display = "Q:{0} F:{1}";
        private int m_FpsAccumulator = 0;
        private int m_CurrentFps;
        private TextMeshProUGUI m_Text;
        private DateTime m_FpsNextPeriod = DateTime.MinValue;
		public Color Under15FPSColor = Color.red;
		public Color Between15And25FPSColor = new Color(1, 0.64f, 0);
		public Color Over25FPSColor = Color.green;
		
		// Use this for initialization
		void Start()
        {
            m_FpsNextPeriod = DateTime.UtcNow + TimeSpan.FromSeconds(fpsMeasurePeriod);
            m_Text = GetComponent<TextMeshProUGUI>();
        }


		// Update is called once per frame
		void Update()
		{
			// measure average frames per second
			m_FpsAccumulator++;
			if (DateTime.UtcNow > m_FpsNextPeriod)
			{
				// For example, 30 frames counted in a 0.5 second window gives 60.
				m_CurrentFps = (int) (m_FpsAccumulator/fpsMeasurePeriod);
				m_FpsAccumulator = 0;
				// Advancing from the previous deadline, rather than from now, keeps the windows
				// from drifting later each time.
				m_FpsNextPeriod += TimeSpan.FromSeconds(fpsMeasurePeriod);
                // If a stall left the clock more than one window behind, the deadline is restarted
                // from now, so the following frames don't each trigger a reading.
                if (DateTime.UtcNow > m_FpsNextPeriod) // just in case we freeze and have to reset the timer
                {
                    m_FpsNextPeriod = DateTime.UtcNow + TimeSpan.FromSeconds(fpsMeasurePeriod);
                }
				m_Text.text = string.Format(display, QualitySettings.names[QualitySettings.GetQualityLevel()][0], m_CurrentFps);
				// Up to 15 uses the low colour, 16 to 25 the middle one, and anything higher the
				// high one.
				if(m_CurrentFps <= 15)
				{
					m_Text.color = Under15FPSColor;
				}
				else if(m_CurrentFps <= 25)
				{
					m_Text.color = Between15And25FPSColor;
				}
				else
				{
					m_Text.color = Over25FPSColor;
				}
			}
		}
    }
}
