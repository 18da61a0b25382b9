/*
 * Makes materialTesla pulse by animating a value between 0.25 and 1 with LeanTween and mapping it
 * onto the configured glow strength and colour.
 */
using UnityEngine;

public class TeslaInShop : MonoBehaviour {

    public Color glowColor;
    public Color noGlowColor;
    public Transform containGlow;
    public Material materialTesla;

    // Use this for initialization
    void Start() {
        this.SetMaterialValue(1f);
        this.AnimGlow();
    }

    /// <summary>
    /// Value 0 maps to the minimum glow and 1 to the maximum. With a minimum of 0.5 and a maximum
    /// of 2, a value of 0.25 gives 0.875.
    /// </summary>
    void SetMaterialValue(float value) {
        var maxv = Configurator.Ins.GetMaxGlowValue();
        var minv = Configurator.Ins.GetMinGlowValue();
        var diff = maxv - minv;

        this.materialTesla.SetFloat("_GlowStrength", value * diff + minv);
        this.materialTesla.SetColor("_GlowColor", Color.Lerp(noGlowColor, glowColor, value));
    }

    /// <summary>
    /// Rises over one second, waits two seconds, falls over one second, then restarts itself, so
    /// the loop never ends.
    /// </summary>
    void AnimGlow() {
        LeanTween.value(0.25f, 1f, 1f).setOnUpdate((float newGlowValue) => {
            this.SetMaterialValue(newGlowValue);
        }
        ).setOnComplete(() => {
            LeanTween.value(1f, 0.25f, 1f).setOnUpdate((float newGlowValue) => {
                this.SetMaterialValue(newGlowValue);
            }
            ).setDelay(2f).setOnComplete(() => {
                this.AnimGlow();
            });
        });
    }
}
