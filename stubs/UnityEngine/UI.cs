// Stand-in for the Unity engine's UI module, not Unity itself: a slider that keeps its value within
// its bounds. Nothing is drawn and nothing is dragged.
using System;

namespace UnityEngine.UI;

public class Slider : MonoBehaviour
{
    float m_MaxValue = 1f, m_Value;
    public float minValue;

    public float maxValue
    {
        get => m_MaxValue;
        set
        {
            m_MaxValue = value;
            this.value = m_Value;
        }
    }

    public float value
    {
        get => m_Value;
        set => m_Value = Math.Clamp(value, minValue, m_MaxValue);
    }
}
