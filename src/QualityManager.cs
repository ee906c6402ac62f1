/*
 * Camera component that matches image effects to the current Unity quality level. It checks the
 * level every frame but reconfigures only when the level changes. Debug builds can step the level
 * with Q combined with left Ctrl or left Shift. VSync is kept in a static flag that is applied on
 * each level change and by EnableVSync.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class QualityManager : MonoBehaviour
{
    /// <summary>
    /// -1 matches no quality level, so the first Update always configures the effects.
    /// </summary>
    private int m_Current = -1;

    public static bool vSync { get; private set; }

    private void Awake()
    {
    }

    private void Start()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }

    private void Update()
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Q))
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                QualitySettings.IncreaseLevel();
            }
            else if (Input.GetKey(KeyCode.LeftShift))
            {
                QualitySettings.DecreaseLevel();
            }
        }

        var curLevel = QualitySettings.GetQualityLevel();

        if (m_Current != curLevel)
        {
            // Reapplied because each Unity quality level carries its own vSyncCount, which a level
            // change brings with it.
            UpdateVSync();
            // Level 1 enables antialiasing, level 2 adds vignette, and level 3 adds both occlusion
            // effects and bloom. Levels above 3 keep SSAO but drop obscurance and bloom, which
            // need exactly 3.
            GetComponent<Antialiasing>().enabled = curLevel > 0;
            GetComponent<VignetteAndChromaticAberration>().enabled = curLevel > 1;
            GetComponent<ScreenSpaceAmbientOcclusion>().enabled = curLevel > 2;
            GetComponent<ScreenSpaceAmbientObscurance>().enabled = curLevel == 3;
            GetComponent<Bloom>().enabled = curLevel == 3;

            m_Current = curLevel;
        }
    }

    public static void EnableVSync(bool enable)
    {
        vSync = enable;
        UpdateVSync();
    }

    private static void UpdateVSync()
    {
        QualitySettings.vSyncCount = vSync ? 1 : 0;
    }
}
