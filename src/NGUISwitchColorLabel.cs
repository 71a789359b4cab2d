/*
 * Pulses the label in red. Each frame, strength grows by deltaTime times turnStrength and alpha is
 * the absolute value of sin(strength), so with turnStrength 1 the label fades in and out every π
 * seconds, about 3.1.
 */
using UnityEngine;

public class NGUISwitchColorLabel : MonoBehaviour
{
    public UILabel uiLabel;

    private float alpha;
    private float strength;
    public float turnStrength = 1.0f;

    public void Initialize()
    {
        // Restarts the pulse at zero; the white set here lasts only until the next Update turns
        // the label red.
        uiLabel.color = Color.white;
        alpha = 0.0f;
        strength = 0.0f;
    }

    void Update()
    {
        strength += Time.deltaTime * turnStrength;
        alpha = Mathf.Sin(strength);
        if (alpha <= 0.0f) alpha *= -1.0f;

        uiLabel.color = new Color(1.0f, 0.0f, 0.0f, alpha);
    }

    void OnDestory()
    {
        uiLabel = null;
    }
}
