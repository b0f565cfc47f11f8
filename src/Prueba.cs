/*
 * Ties post-processing to step use. Each Funcionar call, made on every garden move, lowers colour
 * saturation and raises vignette, chromatic aberration and grain by a step size of 1/maxSteps. The
 * Reset methods return these effects to their starting values. Start and OnDisable, which goInside
 * also calls directly, both recompute the step size and reset every effect.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
public class Prueba : MonoBehaviour
{
    public GameObject editor;
    [SerializeField]
    private PlayerScript playerScript;
    private float grain;
    private float vignette;
    private float aberracion;
    private float saturacion = 1.0f;
    private float decremento;
    private PostProcessingBehaviour filters;
    private PostProcessingProfile profile;
    // Start is called before the first frame update
    void Start()
    {
        filters = editor.GetComponent<PostProcessingBehaviour>();        
        ResetSaturacion();
        ResetVignette();
        ResetAberracion();
        ResetGrain();
        EstablecerDecrementoPorMovimiento();
    }

    public void Funcionar(){
        CorregirSaturacion();
        CorregirVignette();
        CorregirAberracion();
        CorregirGrain();

    }

    void EstablecerDecrementoPorMovimiento()
    {
        // The 1f keeps this a float division; with maxSteps 8 it is 0.125, so after 8 moves
        // saturation reaches 0, vignette 0.35 and aberration 1.
        decremento = 1f/playerScript.maxSteps;
    }

    void CorregirSaturacion()
    {
        saturacion -= decremento;
        profile = filters.profile;
        // The settings are copied out, changed and assigned back whole, since changing a field of
        // the copied struct alone leaves the profile as it was.
        ColorGradingModel.Settings colorGradingSettings = profile.colorGrading.settings;
        colorGradingSettings.basic.saturation = saturacion;
        profile.colorGrading.settings = colorGradingSettings;
    }
    void CorregirVignette()
    {
        vignette += decremento*.35f;
        profile = filters.profile;
        VignetteModel.Settings vignetteSettings = profile.vignette.settings;
        vignetteSettings.intensity = vignette;
        profile.vignette.settings = vignetteSettings;
    }
    void CorregirAberracion()
    {
        aberracion+=decremento;
        profile = filters.profile;
        ChromaticAberrationModel.Settings aberracionCromaticaSettings = profile.chromaticAberration.settings;
        aberracionCromaticaSettings.intensity = aberracion;
        profile.chromaticAberration.settings = aberracionCromaticaSettings;
    }
    void CorregirGrain()
    {
        grain+=decremento;
        profile = filters.profile;
        GrainModel.Settings grainSettings = profile.grain.settings;
        // The grain intensity written is the current aberracion value; the grain field itself is
        // only accumulated.
        grainSettings.intensity = aberracion;
        profile.grain.settings = grainSettings;
    }
    void ResetSaturacion()
    {
        saturacion = 1f;
        profile = filters.profile;
        ColorGradingModel.Settings colorGradingSettings = profile.colorGrading.settings;
        colorGradingSettings.basic.saturation = saturacion;
        profile.colorGrading.settings = colorGradingSettings;
    }
    void ResetVignette()
    {
        vignette=0f;
        profile = filters.profile;
        VignetteModel.Settings vignetteSettings = profile.vignette.settings;
        vignetteSettings.intensity = vignette;
        profile.vignette.settings = vignetteSettings;
    }
    void ResetAberracion()
    {
        aberracion=0f;
        profile = filters.profile;
        ChromaticAberrationModel.Settings aberracionCromaticaSettings = profile.chromaticAberration.settings;
        // Writes vignette, which ResetVignette has just set to 0 in both Start and OnDisable, so
        // this order of reset calls makes the intensity 0.
        aberracionCromaticaSettings.intensity = vignette;
        profile.chromaticAberration.settings = aberracionCromaticaSettings;
    }
    void ResetGrain()
    {
        grain=0f;
        profile = filters.profile;
        GrainModel.Settings grainSettings = profile.grain.settings;
        grainSettings.intensity = vignette;
        profile.grain.settings = grainSettings;
    }

    public void OnDisable()
    {
        // Recomputed here because door deliveries can raise maxSteps between visits.
        EstablecerDecrementoPorMovimiento();
        ResetSaturacion();
        ResetVignette();
        ResetAberracion();
        ResetGrain();
    }

}
